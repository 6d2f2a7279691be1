/*
 * Per-object switch for the colour-blink effect: it attaches or removes SyvolinEffectByBlinkColor
 * on its own GameObject and tracks isBlinked, so repeated start or stop calls do nothing.
 */
using UnityEngine;

// the blick class for local component
public class EffectByBinkMyColor : MonoBehaviour
{
	public bool blinkWithLoad = false;
	public float colorStepValue = 0.25f;
	public float colorAlpha = 1f;
	public string gameObjectClassName = string.Empty;
	
	private bool isBlinked = false;

	public bool IsBlinked {
		get {
			return isBlinked;
		}
	}
	
	void Start ()
	{
		if (blinkWithLoad) {
			StartBlinkMe ();
		}
	}
	
	void Update ()
	{
	
	}
	
	public void StartBlinkMe ()
	{
		if (isBlinked) {
			return;
		}
		
		// With no class name set the effect is not attached and isBlinked stays false, so a later
		// call can still start it.
		if (string.Empty != gameObjectClassName) {
			SyvolinEffectByBlinkColor.SyvolinEffectAttachAndBlinkColorToObject (gameObject, colorStepValue, colorAlpha, gameObjectClassName);
			
			isBlinked = true;
		}
	}

	public void StopBlinkMe ()
	{
		if (!isBlinked) {
			return;
		}
		
		SyvolinEffectByBlinkColor.SyvolinEffectStopAndRemoveFromObject (gameObject);
		
		isBlinked = false;
	}
}
