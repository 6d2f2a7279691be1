/*
 * Sets up the title menu: it fixes the frame rate, asks the Android activity whether to show the
 * wall button, fits the cameras to the screen's aspect ratio, restores the music and sound
 * checkboxes from PlayerPrefs and runs a one-time install step. The public methods are UI and
 * callback handlers. Most of them reach the Android activity through UnityPlayer.currentActivity
 * and call a Java method by name with one empty string argument. The mute handlers write the same
 * PlayerPrefs keys that Start reads.
 */
using UnityEngine;
using System.Collections;

public class MainMenuController : MonoBehaviour {
	
	public GameObject moreButton; 
	private static MainMenuController instance = null;
	
	public static MainMenuController Instance {
		get { return instance; }
	}
	
	void Awake(){
		Application.targetFrameRate = 60;
		
		isShowWall();
	}

	void Start () {
		CoinDailyTipDialog();
		
		// Defaults for aspect ratios without their own values: field of view 60 and no Z shift, so
		// those cameras keep their positions.
		float cameraFOV = 60f;
		float cameraZ = 0.0f;
		ScreenAspectRatio ar = SyvolinHelper.GetScreenAspectRatio();
		switch ( ar )
		{
			case ScreenAspectRatio.AR_16_10_1920x1200:
			cameraFOV = 63.25f;
			cameraZ = -30.6f;
			break;
			
			case ScreenAspectRatio.AR_16_9_1024x600:
			cameraFOV = 66.5f;
			cameraZ = -62;
			break;

			case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
			cameraFOV = 68.8f;
			cameraZ = -84;

			break;
			
			case ScreenAspectRatio.AR_3_2_480x320_960x640:
			break;
			
			case ScreenAspectRatio.AR_4_3_640x480_1024x768:
			break;
			
			case ScreenAspectRatio.AR_5_4_1280x1024:
			break;
			
			case ScreenAspectRatio.AR_5_3_800x480:
			cameraFOV = 65.4f;
			cameraZ = -52;			
			break;		

			case ScreenAspectRatio.AR_Unknown:
			break;
		}
		
		
		Camera[]cams = Camera.allCameras;
		foreach(Camera c in cams)
		{
			// Only the camera named Camera-NGUI3D gets the field of view. Every other camera is
			// moved by cameraZ relative to where it already is, for example -84 along Z on a
			// 1280x720 screen.
			if (c.name.Equals("Camera-NGUI3D"))
			{
				c.fieldOfView = cameraFOV;
			}
			else
			{
				Vector3 camPos = c.transform.position;
				c.transform.position = new Vector3(camPos.x, camPos.y, camPos.z+cameraZ);
			}

		}
		
		// 每次進入Title Menu 時都檢查 Ad 是否有安裝，如果沒有安裝就再安裝一次。
		if (!XCodeFunctionCaller.SyvolinMe_IsAdInstalled())
		{
			XCodeFunctionCaller.SyvolinMe_InstallAdBanner();	
		}
		
		

		GameObject objMusic =GameObject.Find("Checkbox-Music");
		if ( null != objMusic )
		{
			UICheckbox objMusicCheckbox = objMusic.GetComponent<UICheckbox>();
			if ( null != objMusicCheckbox )
			{
				// isMuted holds 1 when music is muted, and the checkbox is checked in that case; a
				// missing key counts as not muted.
				int nStatus = PlayerPrefs.GetInt("isMuted", 0);
				if ( 0 == nStatus )// 沒有關閉
				{
					objMusicCheckbox.isChecked=false;
				}
				else // 有關閉
				{
					objMusicCheckbox.isChecked=true;
				}
			}
		}

		GameObject objSound =GameObject.Find("Checkbox-Sound");
		if ( null != objSound )
		{
			UICheckbox objSoundCheckbox = objSound.GetComponent<UICheckbox>();
			if ( null != objSoundCheckbox )
			{   
				// isMutedBg uses the opposite encoding. 0 means background sound is muted and
				// checks the box, while the default 1 leaves it unchecked, matching what
				// OnMuteActivateSound writes.
				int nStatus = PlayerPrefs.GetInt("isMutedBg", 1);//檢查是否關閉背景音樂
				if ( 0 == nStatus )// 沒有關閉
				{
					objSoundCheckbox.isChecked=true;
				}
				else // 有關閉
				{
					objSoundCheckbox.isChecked=false;
				}
			}
		}
		
		
		
		// A missing key reads as "true", so GameDbo is constructed on the first launch and the
		// stored "false" skips it on later launches.
		if ( PlayerPrefs.GetString("install","true").Equals("true"))
		{
			new GameDbo();
			PlayerPrefs.SetString("install","false");
		}
		
	
	}
	
	void Update(){
		
		// Unity also reports the Android back key as Escape, so backing out of the menu asks the
		// activity for the exit ad.
		if(Input.GetKeyDown(KeyCode.Escape)){
			showExitAD();
		}
	}
	
	
	/// <summary>
	/// A checked box means muted: the menu's AudioSource is paused and 0 is stored. Unchecking
	/// resumes playback and stores 1.
	/// </summary>
	public void OnMuteActivateSound( bool isMuted ){
		if ( isMuted)
		{
			audio.Pause();
			PlayerPrefs.SetInt("isMutedBg", 0);
		}
		else
		{
			audio.Play();
			PlayerPrefs.SetInt("isMutedBg", 1);
		}
	}
	
	public void OnMuteActivateMusic( bool isMuted ){
		if ( isMuted )
		{
			PlayerPrefs.SetInt("isMuted", 1);
		}
		else
		{
			PlayerPrefs.SetInt("isMuted", 0);
		}
	}

	public void MsgGotoPlayClassic()
	{
		StartCoroutine(GotoPlayClassic());
	}
	
	public void MsgGotoFeedback()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		jo.Call("GetFeedBack", new object[] { string.Empty });
		
	}

	
	public void OnOpenGPlus(){
		// Failures of the Java call are swallowed here, so a missing method on the activity leaves
		// the menu running with no effect.
		try
		{
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
			obj.Call(Const.ANDROID_CALL_GOOGLE_PLUS_SIGN_IN, new object[]{string.Empty});
		}
		catch(System.Exception)
		{
		}
	}
	
	public void OnOpenGPlusRank(){
		try
		{
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
			obj.Call(Const.ANDROID_CALL_GOOGLE_PLUS_RANK, new object[]{string.Empty});
		}
		catch(System.Exception)
		{
		}
		
	}

	public void OnOpenRate(){
		try
		{
			AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
			obj.Call(Const.ANDROID_CALL_RATE, new object[]{string.Empty});
		}
		catch(System.Exception)
		{
		}
	}
	
	public void showBanner()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call("showBanner", new object[]{string.Empty});
	}
	
	public void showExitAD()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call("showExitAD", new object[]{string.Empty});
	}
	
	public void showWallAD()
	{
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call("showWall", new object[]{string.Empty});
	}
	
	public IEnumerator GotoPlayClassic()
	{
		yield return new WaitForSeconds(0.0f);
		// paramInt and gameStatus are static on LoadingController, so the values set here survive
		// the LoadLevel scene change.
		LoadingController.paramInt = 1;
		Application.LoadLevel("EasyClixClassic");
		LoadingController.gameStatus.playStatus = PlayStatus.Start;

	}
	
	public IEnumerator getGoogleState(){
		
		yield return new WaitForSeconds(.5f);
		
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
		jo.Call("getGoogleState", new object[] { string.Empty });
		
		
	}
	
	public void CoinDailyTipDialog()
	{
		//开启每日赠送金币提示框
		GameObject dialogObj = GameObject.Find("Panel-CoinDailyTip");
		if( dialogObj!=null )
		{
			dialogObj.SetActive(true);
		}
	}

	public void isShowWall(){
		AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj = cls.GetStatic<AndroidJavaObject>("currentActivity");
		obj.Call("isShowWall", new object[]{string.Empty});
	}
	
	public void setShowWall(string isShowWall){
		// Only the exact string "true" shows moreButton; any other value, including "True", hides
		// it.
		if(isShowWall.Equals("true")){
			moreButton.SetActive(true);
		}else{
			moreButton.SetActive(false);
		}
	}
	
}
