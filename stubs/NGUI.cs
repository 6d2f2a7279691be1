// Stand-in for the NGUI 2 user-interface plug-in: the widgets, buttons and helpers the game
// touches, as plain components that hold their values. Nothing is drawn and no sound is played.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	[SerializeField] Color mColor = Color.white;

	public Color color {
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha {
		get { return mColor.a; }
		set { mColor.a = value; }
	}
}

public class UILabel : UIWidget {
	[SerializeField] string mText = "";

	public string text {
		get { return mText; }
		set { mText = value; }
	}
}

public class UISprite : UIWidget {
	public string spriteName;
}

public class UISlicedSprite : UISprite {
}

public class UIButton : MonoBehaviour {
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;

	// Colours the widget of tweenTarget (this object when null; when that has no widget, the
	// first one found among its children, depth first).
	public void UpdateColor(bool shouldBeEnabled, bool immediate) {
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		UIWidget widget = FindWidget(target.transform);
		if (widget != null) {
			widget.color = shouldBeEnabled ? defaultColor : disabledColor;
		}
	}

	static UIWidget FindWidget(Transform t) {
		UIWidget widget = t.GetComponent<UIWidget>();
		if (widget != null) {
			return widget;
		}
		foreach (Transform child in t) {
			widget = FindWidget(child);
			if (widget != null) {
				return widget;
			}
		}
		return null;
	}
}

public class UICheckbox : MonoBehaviour {
	public bool isChecked;
}

public class UIAnchor : MonoBehaviour {
	public Camera uiCamera;
}

public class UIButtonPlayAnimation : MonoBehaviour {
	public Animation target;
	public string clipName;

	// Reached through SendMessage("OnClick").
	void OnClick() {
		if (target == null) {
			return;
		}
		if (!target.gameObject.activeSelf) {
			target.gameObject.SetActive(true);
		}
		target.Play(clipName);
	}
}

public static class NGUITools {
	// There is no audio here: nothing plays and no source is made.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) {
		return null;
	}
}
