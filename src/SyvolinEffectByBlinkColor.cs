/*
 * Colour-cycling effect attached to a GameObject: the static helpers add this component once, and
 * StartEffect finds a named component on the same object, saves its "color" property through
 * reflection and enables cycling. While enabled, Update steps one channel per frame and writes the
 * new colour back. Stopping clears the flag and optionally restores the saved colour, and the
 * static remover then destroys the component, so the next attach starts again from red.
 */
using UnityEngine;
using System.Reflection;

// the effect class for global object
public class SyvolinEffectByBlinkColor : MonoBehaviour
{
	/// <summary>
	/// Component and reflected property whose colour is driven; both are set only by StartEffect.
	/// </summary>
	Component objColorOwner;
	PropertyInfo objOwnerColor;
	/// <summary>
	/// Colour read at start and written back by StopEffect when restoring is requested.
	/// </summary>
	Color backBaseColor;

	bool isBlinkedColor = false;

	int stepBlink = 0;

	float blue = 0;
	float green = 0;
	float red = 1.0f;

	float mColorAlpha = 1f;

	float stepColor = 0.45f;

	public bool IsColorBlinked {
		get {
			return isBlinkedColor;
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isBlinkedColor && null != objOwnerColor && null != objColorOwner) {
			// Six phases, one channel moving per frame: blue up, red down, green up, blue down,
			// red up, green down, passing red, magenta, blue, cyan, green, yellow and back to red.
			// Example with step 0.45: blue goes 0.45, then 0.9, then 1.35 is clamped to 1 and
			// phase 1 begins.
			switch(stepBlink) {
			case 0:
				blue += stepColor;
				if (blue > 1f) {
					blue = 1f;
					stepBlink = 1;
				}
				break;
			case 1:
				red -= stepColor;
				if (red < 0f) {
					red = 0f;
					stepBlink = 2;
				}
				break;
			case 2:
				green += stepColor;
				if (green > 1f) {
					green = 1f;
					stepBlink = 3;
				}
				break;
			case 3:
				blue -= stepColor;
				if (blue < 0f) {
					blue = 0f;
					stepBlink = 4;
				}
				break;
			case 4:
				red += stepColor;
				if (red > 1f) {
					red = 1f;
					stepBlink = 5;
				}
				break;
			case 5:
				green -= stepColor;
				if (green < 0f) {
					green = 0f;
					stepBlink = 0;
				}
				break;
			default:
				break;


			} // end of switch
			objOwnerColor.SetValue(objColorOwner, new Color (red, green, blue, mColorAlpha), null);
		}
	}

	public static void SyvolinEffectAttachAndBlinkColorToObject (GameObject gobj, float colorStep, string colorClassName)
	{
		if (null == gobj) {
			return;
		}

		// An object that already carries the effect is left as it is, so its current step and
		// alpha are kept.
		if (null != gobj.GetComponent ("SyvolinEffectByBlinkColor")) {
			return;
		}
		
		gobj.AddComponent ("SyvolinEffectByBlinkColor");
		SyvolinEffectByBlinkColor effectColor = gobj.GetComponent<SyvolinEffectByBlinkColor> ();
		effectColor.StartEffect (colorStep, colorClassName);
	}

	public static void SyvolinEffectAttachAndBlinkColorToObject (GameObject gobj, float colorStep, float colorAlpha, string colorClassName)
	{
		if (null == gobj) {
			return;
		}
		
		if (null != gobj.GetComponent ("SyvolinEffectByBlinkColor")) {
			return;
		}
		
		gobj.AddComponent ("SyvolinEffectByBlinkColor");
		SyvolinEffectByBlinkColor effectColor = gobj.GetComponent<SyvolinEffectByBlinkColor> ();
		effectColor.StartEffect (colorStep, colorAlpha, colorClassName);
	}

	public static void SyvolinEffectStopAndRemoveFromObject (GameObject gobj, bool needToRestoreOldColor = true)
	{
		if (null == gobj) {
			return;
		}

		SyvolinEffectByBlinkColor effectColor = gobj.GetComponent<SyvolinEffectByBlinkColor> ();
		if (null != effectColor) {
			effectColor.StopEffect (needToRestoreOldColor);
			DestroyImmediate (effectColor); // exit event
		}
	}

	public static bool SyvolinEffectIsColorBlinkedWithObject (GameObject gobj)
	{
		if (null == gobj) {
			return false;
		}
		
		SyvolinEffectByBlinkColor effectColor = gobj.GetComponent<SyvolinEffectByBlinkColor> ();
		if (null != effectColor) {
			return effectColor.IsColorBlinked;
		}

		return false;
	}


	public void StartEffect (float step, string colorClassName)
	{
		if (isBlinkedColor) {
			return;
		}
		// The named component must exist and expose a Color property called "color"; otherwise
		// GetType, GetValue or the cast throws.
		objColorOwner = gameObject.GetComponent (colorClassName);

		objOwnerColor = objColorOwner.GetType ().GetProperty ("color");
		backBaseColor = (Color)objOwnerColor.GetValue (objColorOwner, null);
		
		stepColor = step;
		
		isBlinkedColor = true;
	}
	
	public void StartEffect (float step, float alpha, string colorClassName)
	{
		if (isBlinkedColor) {
			return;
		}

		mColorAlpha = alpha;

		objColorOwner = gameObject.GetComponent (colorClassName);
		
		objOwnerColor = objColorOwner.GetType ().GetProperty ("color");
		backBaseColor = (Color)objOwnerColor.GetValue (objColorOwner, null);
		
		stepColor = step;
		
		isBlinkedColor = true;
	}
	
	public void StopEffect (bool needToRestoreOldColor)
	{
		if (!isBlinkedColor) {
			return;
		}

		isBlinkedColor = false;

		// Without restoring, the object keeps whatever colour the last Update wrote.
		if (needToRestoreOldColor && null != objOwnerColor) {
			objOwnerColor.SetValue (objColorOwner, backBaseColor, null);
		}
	}
}
