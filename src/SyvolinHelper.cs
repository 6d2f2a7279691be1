/*
 * Static helpers: recursive layer assignment over a transform hierarchy, classification of the
 * screen aspect ratio, and sending OnClick to a named button's GameObject.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;
using Random = UnityEngine.Random;

public sealed class SyvolinHelper
{
	public static void SetGameObjectLayerRecursively (GameObject obj, int newLayer)
	{
		if (null == obj) {
			return;
		}

		obj.layer = newLayer;
		
		foreach (Transform child in obj.transform) {
			if (null == child) {
				continue;
			}
			
			SetGameObjectLayerRecursively (child.gameObject, newLayer);
		}
	}

	public static ScreenAspectRatio GetScreenAspectRatio ()
	{
		// Height over width, so a screen 720 wide and 1280 high gives about 1.78 and the first
		// band; landscape screens give ratios below 1 and come back as AR_Unknown.
		float ratio = Screen.height / (float)Screen.width;
		if (ratio > 1.77f && ratio < 1.80f) {
			return ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576;
		}

		if (ratio > 1.69f && ratio < 1.76f) {
			return ScreenAspectRatio.AR_16_9_1024x600;
		}

		if (ratio > 1.55f && ratio < 1.65f) {
			return ScreenAspectRatio.AR_16_10_1920x1200;
		}

		if (ratio >= 1.45f && ratio < 1.55f) {
			return ScreenAspectRatio.AR_3_2_480x320_960x640;
		}

		if (ratio >= 1.31f && ratio < 1.40f) {
			return ScreenAspectRatio.AR_4_3_640x480_1024x768;
		}

		if (ratio >= 1.24f && ratio < 1.29f) {
			return ScreenAspectRatio.AR_5_4_1280x1024;
		}

		// Checked last, so ratios from 1.6 to 1.65 are already taken by the 16:10 band and this
		// band only catches about 1.65 up to 1.69, such as 800 high by 480 wide at 1.667.
		if (ratio >= 1.6f && ratio < 1.7f) {
			return ScreenAspectRatio.AR_5_3_800x480;
		}

		return ScreenAspectRatio.AR_Unknown;
	}

	public static void CallAnimationOnClickWithUIButton (string buttonName)
	{
		GameObject obj = GameObject.Find (buttonName);
		if (null != obj) {
			UIButtonPlayAnimation comp = obj.GetComponent<UIButtonPlayAnimation> ();
			if(null != comp) {
				// Component.SendMessage reaches every script on the button's GameObject, not only
				// UIButtonPlayAnimation.
				comp.SendMessage ("OnClick");
			}
		}
	}


	public static bool DeviceIsiPad()
	{
		return false;
	}

	public static void GotoAllGameBySyvolinMe ()
	{
	}

	public static void SetOneLocalNotificationBy24hours ()
	{
	}
}
