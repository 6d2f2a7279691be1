/*
 * Hides named panels and test objects as the scene wakes, and flips one switcher panel's local z.
 * GameObject.Find returns only active objects, so anything already inactive or absent is skipped.
 */
using UnityEngine;

public class PreLoadSetting : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		GameObject gameObj = null;
		
		gameObj = GameObject.Find("Panel-StageClear");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}		
		
		gameObj = GameObject.Find("Panel-PopupMenu");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}		
		
		gameObj = GameObject.Find("Panel_BuyCoins");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}		
		
		gameObj = GameObject.Find("Panel-GameOver");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}

		gameObj = GameObject.Find("__Panel-ButtonSwitcher");
		if ( null != gameObj){
			// Puts the switcher at the local origin in x and y and negates its z, so a local z of
			// 5 becomes -5.
			gameObj.transform.localPosition = new Vector3(0,0,-gameObj.transform.localPosition.z);
		}

		gameObj = GameObject.Find("Button_ByAnyTest");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}
		
		gameObj = GameObject.Find("TestButtonsA");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}
		
		gameObj = GameObject.Find("Panel-Log");
		if ( null != gameObj){
			gameObj.SetActive(false);
		}
		
		

	}
}
