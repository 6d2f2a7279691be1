// Stand-in for the iTween plug-in (and the small iTweenExtensions helper class): MoveTo (to a
// position or along a path), ScaleTo, FadeTo, ValueTo and PunchScale, driven by Hashtables.
// Each tween is an iTween component on the tweened GameObject, advanced in its own Update by
// Time.deltaTime, so tweens run with the engine's frames and end silently with their object.
// Differences from the real plug-in: paths are followed piecewise linearly (no spline, and the
// current position is not put in front of the path), easings elastic, spring and punch fall back
// to linear, and only the keys listed in the Hashtable section below are read. The default
// easing is easeOutExpo, as in iTween.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// Same names as iTween.EaseType, for the game code that uses the extension methods.
public enum EaseType {
	easeInQuad, easeOutQuad, easeInOutQuad,
	easeInCubic, easeOutCubic, easeInOutCubic,
	easeInQuart, easeOutQuart, easeInOutQuart,
	easeInQuint, easeOutQuint, easeInOutQuint,
	easeInSine, easeOutSine, easeInOutSine,
	easeInExpo, easeOutExpo, easeInOutExpo,
	easeInCirc, easeOutCirc, easeInOutCirc,
	linear, spring,
	easeInBounce, easeOutBounce, easeInOutBounce,
	easeInBack, easeOutBack, easeInOutBack,
	easeInElastic, easeOutElastic, easeInOutElastic,
	punch
}

public class iTween : MonoBehaviour {

	public enum LoopType { none, loop, pingPong }

	public enum EaseType {
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic,
		punch
	}

	enum Kind { Move, Scale, Fade, Value, PunchScale }

	// Set up by the static methods right after AddComponent.
	Kind kind;
	Hashtable args;
	float time = 1f;
	float delay = 0f;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	string onComplete;
	GameObject onCompleteTarget;
	object onCompleteParams;
	string onUpdate;
	GameObject onUpdateTarget;

	// Running state.
	float clock;
	bool begun;
	Vector3 startVector;
	Vector3 endVector;
	Vector3[] path;
	bool hasEnd;
	Component[] colorOwners;
	float[] startAlphas;
	float endAlpha;
	bool valueIsColor;
	Color fromColor, toColor;
	float fromFloat, toFloat;

	// ---- static API ----

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError("iTween.Hash: an odd number of arguments; they must be key/value pairs.");
			return null;
		}
		for (int i = 0; i < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Move);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Scale);
	}

	public static void FadeTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Fade);
	}

	public static void ValueTo(GameObject target, Hashtable args) {
		Launch(target, args, Kind.Value);
	}

	// Key "amount" (Vector3): how far the scale is pushed before it shakes back.
	public static void PunchScale(GameObject target, Hashtable args) {
		Launch(target, args, Kind.PunchScale);
	}

	// Removes every tween on the object; none of them completes.
	public static void Stop(GameObject target) {
		if (target == null) {
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>()) {
			DestroyImmediate(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind) {
		if (target == null) {
			return;
		}
		Hashtable clean = new Hashtable();
		if (args != null) {
			foreach (DictionaryEntry entry in args) {
				clean[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
			}
		}
		// A new tween of a kind replaces the running one of that kind; ValueTo tweens add up.
		if (kind != Kind.Value) {
			foreach (iTween old in target.GetComponents<iTween>()) {
				if (old.kind == kind) {
					DestroyImmediate(old);
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.TweenSetup(kind, clean);
	}

	void TweenSetup(Kind kind, Hashtable args) {
		this.kind = kind;
		this.args = args;
		if (args.Contains("time")) {
			time = Convert.ToSingle(args["time"]);
		}
		if (args.Contains("delay")) {
			delay = Convert.ToSingle(args["delay"]);
		}
		if (args["easetype"] != null) {
			easeType = (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true);
		}
		if (args["looptype"] != null) {
			loopType = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
		}
		if (kind == Kind.PunchScale) {
			easeType = EaseType.linear; // a punch has its own shape
		}
		onComplete = args["oncomplete"] as string;
		onCompleteTarget = args["oncompletetarget"] as GameObject;
		if (onCompleteTarget == null) {
			onCompleteTarget = gameObject;
		}
		onCompleteParams = args["oncompleteparams"];
		onUpdate = args["onupdate"] as string;
		onUpdateTarget = args["onupdatetarget"] as GameObject;
		if (onUpdateTarget == null) {
			onUpdateTarget = gameObject;
		}
	}

	// ---- running ----

	void Update() {
		if (args == null) {
			return; // added by hand, not through the static API
		}
		clock += Time.deltaTime;
		if (clock < delay) {
			return;
		}
		if (!begun) {
			begun = true;
			TweenBegin();
		}
		float elapsed = clock - delay;

		if (loopType == LoopType.none) {
			if (elapsed >= time) {
				TweenComplete();
				return;
			}
			TweenApply(Ease(easeType, elapsed / time));
			return;
		}

		float percent;
		if (time <= 0f) {
			percent = 1f;
		} else if (loopType == LoopType.loop) {
			percent = (elapsed % time) / time;
		} else {
			float cycle = elapsed % (2f * time);
			percent = cycle < time ? cycle / time : 2f - cycle / time;
		}
		TweenApply(Ease(easeType, percent));
	}

	// Reads the start values, once the delay is over.
	void TweenBegin() {
		switch (kind) {
		case Kind.Move:
			startVector = transform.position;
			path = args["path"] as Vector3[];
			if (path != null && path.Length == 0) {
				path = null;
			}
			hasEnd = args["position"] is Vector3;
			if (hasEnd) {
				endVector = (Vector3)args["position"];
			}
			break;
		case Kind.Scale:
			startVector = transform.localScale;
			hasEnd = args["scale"] is Vector3;
			endVector = hasEnd ? (Vector3)args["scale"] : startVector;
			break;
		case Kind.PunchScale:
			startVector = transform.localScale;
			endVector = args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero;
			break;
		case Kind.Fade:
			endAlpha = args.Contains("alpha") ? Convert.ToSingle(args["alpha"]) : 0f;
			ArrayList owners = new ArrayList();
			ArrayList alphas = new ArrayList();
			foreach (Component c in gameObject.GetComponents<Component>()) {
				if (c == null || c == this) {
					continue;
				}
				object color = GetColor(c);
				if (color != null) {
					owners.Add(c);
					alphas.Add(((Color)color).a);
				}
			}
			colorOwners = (Component[])owners.ToArray(typeof(Component));
			startAlphas = (float[])alphas.ToArray(typeof(float));
			break;
		case Kind.Value:
			object from = args["from"];
			object to = args["to"];
			valueIsColor = from is Color;
			if (valueIsColor) {
				fromColor = (Color)from;
				toColor = to is Color ? (Color)to : fromColor;
			} else {
				fromFloat = from != null ? Convert.ToSingle(from) : 0f;
				toFloat = to != null ? Convert.ToSingle(to) : fromFloat;
			}
			break;
		}
	}

	// Puts the tweened value at the eased fraction p (0 = start, 1 = end).
	void TweenApply(float p) {
		object value = null;
		switch (kind) {
		case Kind.Move:
			if (path != null) {
				transform.position = PointOnPath(path, p);
			} else if (hasEnd) {
				transform.position = Unclamped(startVector, endVector, p);
			}
			break;
		case Kind.Scale:
			transform.localScale = Unclamped(startVector, endVector, p);
			break;
		case Kind.PunchScale:
			if (p >= 1f) {
				transform.localScale = startVector;
			} else {
				// Three shakes whose size falls off to nothing at the end.
				float shake = Mathf.Sin(p * Mathf.PI * 6f) * (1f - p);
				transform.localScale = startVector + endVector * shake;
			}
			break;
		case Kind.Fade:
			for (int i = 0; i < colorOwners.Length; i++) {
				if (colorOwners[i] == null) {
					continue;
				}
				object boxed = GetColor(colorOwners[i]);
				if (boxed == null) {
					continue;
				}
				Color c = (Color)boxed;
				c.a = Unclamped(startAlphas[i], endAlpha, p);
				SetColor(colorOwners[i], c);
			}
			break;
		case Kind.Value:
			if (valueIsColor) {
				value = new Color(
					Unclamped(fromColor.r, toColor.r, p),
					Unclamped(fromColor.g, toColor.g, p),
					Unclamped(fromColor.b, toColor.b, p),
					Unclamped(fromColor.a, toColor.a, p));
			} else {
				value = Unclamped(fromFloat, toFloat, p);
			}
			break;
		}
		if (!string.IsNullOrEmpty(onUpdate) && onUpdateTarget != null) {
			onUpdateTarget.SendMessage(onUpdate, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void TweenComplete() {
		TweenApply(1f); // exactly the end value
		if (this == null) {
			return; // the onupdate receiver stopped the tween
		}
		string message = onComplete;
		GameObject target = onCompleteTarget;
		object parameters = onCompleteParams;
		DestroyImmediate(this);
		if (!string.IsNullOrEmpty(message) && target != null) {
			target.SendMessage(message, parameters, SendMessageOptions.DontRequireReceiver);
		}
	}

	// ---- helpers ----

	// Like Lerp but not clamped, so overshooting curves overshoot; t == 1 gives b exactly.
	static Vector3 Unclamped(Vector3 a, Vector3 b, float t) {
		return t == 1f ? b : a + (b - a) * t;
	}

	static float Unclamped(float a, float b, float t) {
		return t == 1f ? b : a + (b - a) * t;
	}

	// Piecewise linear along the points, at an even speed by segment length.
	static Vector3 PointOnPath(Vector3[] points, float p) {
		if (points.Length == 1 || p <= 0f) {
			return p <= 0f ? points[0] : points[points.Length - 1];
		}
		if (p >= 1f) {
			return points[points.Length - 1];
		}
		float total = 0f;
		for (int i = 1; i < points.Length; i++) {
			total += Vector3.Distance(points[i - 1], points[i]);
		}
		if (total <= 0f) {
			return points[points.Length - 1];
		}
		float along = p * total;
		for (int i = 1; i < points.Length; i++) {
			float length = Vector3.Distance(points[i - 1], points[i]);
			if (along <= length && length > 0f) {
				return Unclamped(points[i - 1], points[i], along / length);
			}
			along -= length;
		}
		return points[points.Length - 1];
	}

	// The value of a public read/write "color" property or field of type Color, or null.
	static object GetColor(Component c) {
		Type type = c.GetType();
		PropertyInfo property = type.GetProperty("color", BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.PropertyType == typeof(Color) && property.CanRead && property.CanWrite
			&& property.GetIndexParameters().Length == 0) {
			return property.GetValue(c, null);
		}
		FieldInfo field = type.GetField("color", BindingFlags.Public | BindingFlags.Instance);
		if (field != null && field.FieldType == typeof(Color) && !field.IsInitOnly) {
			return field.GetValue(c);
		}
		return null;
	}

	static void SetColor(Component c, Color color) {
		Type type = c.GetType();
		PropertyInfo property = type.GetProperty("color", BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.PropertyType == typeof(Color) && property.CanWrite) {
			property.SetValue(c, color, null);
			return;
		}
		FieldInfo field = type.GetField("color", BindingFlags.Public | BindingFlags.Instance);
		if (field != null && field.FieldType == typeof(Color)) {
			field.SetValue(c, color);
		}
	}

	// The easing curves: t runs 0..1 and so does the result, apart from overshoot (back, bounce).
	static float Ease(EaseType type, float t) {
		t = Mathf.Clamp01(t);
		switch (type) {
		case EaseType.easeInQuad: return PowIn(t, 2f);
		case EaseType.easeOutQuad: return PowOut(t, 2f);
		case EaseType.easeInOutQuad: return PowInOut(t, 2f);
		case EaseType.easeInCubic: return PowIn(t, 3f);
		case EaseType.easeOutCubic: return PowOut(t, 3f);
		case EaseType.easeInOutCubic: return PowInOut(t, 3f);
		case EaseType.easeInQuart: return PowIn(t, 4f);
		case EaseType.easeOutQuart: return PowOut(t, 4f);
		case EaseType.easeInOutQuart: return PowInOut(t, 4f);
		case EaseType.easeInQuint: return PowIn(t, 5f);
		case EaseType.easeOutQuint: return PowOut(t, 5f);
		case EaseType.easeInOutQuint: return PowInOut(t, 5f);
		case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInOutExpo:
			if (t <= 0f || t >= 1f) return t;
			return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : 1f - Mathf.Pow(2f, 10f - 20f * t) / 2f;
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		case EaseType.easeInOutCirc:
			return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f
				: (1f + Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f))) / 2f;
		case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
		case EaseType.easeOutBounce: return BounceOut(t);
		case EaseType.easeInOutBounce:
			return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
		case EaseType.easeInBack: return BackIn(t);
		case EaseType.easeOutBack: return 1f - BackIn(1f - t);
		case EaseType.easeInOutBack:
			return t < 0.5f ? BackIn(2f * t) / 2f : (2f - BackIn(2f - 2f * t)) / 2f;
		default: return t; // linear; spring, elastic and punch fall back to it
		}
	}

	static float PowIn(float t, float power) {
		return Mathf.Pow(t, power);
	}

	static float PowOut(float t, float power) {
		return 1f - Mathf.Pow(1f - t, power);
	}

	static float PowInOut(float t, float power) {
		return t < 0.5f ? Mathf.Pow(2f * t, power) / 2f : 1f - Mathf.Pow(2f - 2f * t, power) / 2f;
	}

	static float BackIn(float t) {
		const float s = 1.70158f;
		return t * t * ((s + 1f) * t - s);
	}

	// A ball dropped on the floor: four arcs, each lower than the last.
	static float BounceOut(float t) {
		const float k = 7.5625f;
		if (t < 1f / 2.75f) {
			return k * t * t;
		}
		if (t < 2f / 2.75f) {
			t -= 1.5f / 2.75f;
			return k * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f) {
			t -= 2.25f / 2.75f;
			return k * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}
}

// Shorthands that build the Hashtable and call iTween.
public static class iTweenExtensions {

	public static void Init(this GameObject go) {
	}

	public static void MoveTo(this GameObject go, Vector3 position, float time, float delay, EaseType easeType) {
		iTween.MoveTo(go, iTween.Hash("position", position, "time", time, "delay", delay, "easetype", ToITween(easeType)));
	}

	public static void ScaleTo(this GameObject go, Vector3 scale, float time, float delay) {
		iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "delay", delay, "easetype", iTween.EaseType.linear));
	}

	public static void PunchScale(this GameObject go, Vector3 amount, float time, float delay) {
		iTween.PunchScale(go, iTween.Hash("amount", amount, "time", time, "delay", delay));
	}

	static iTween.EaseType ToITween(EaseType easeType) {
		return (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), easeType.ToString());
	}
}
