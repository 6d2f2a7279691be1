/*
 * Static ad-banner hooks; install and uninstall do nothing, and the installed check returns false.
 */
using UnityEngine;

public class XCodeFunctionCaller : MonoBehaviour {

	public static void SyvolinMe_InstallAdBanner () {
	}

	public static void SyvolinMe_UninstallAdBanner () {
	}

	public static bool SyvolinMe_IsAdInstalled () {
		return false;
	}

}
