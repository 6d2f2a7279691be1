/*
 * Runs one level of a Classic game scene. On Start it fits the cameras to the screen's aspect
 * ratio, fills the target panel, plays the target bar and starts the board after a delay.
 * CheckLevelResult then either repeats that panel-and-start sequence for the next level or calls
 * OnGameOver, which fades in a shade, shows the game-over panel and stores the score on the local
 * Classic leaderboard. Game progress is shared through static fields on LoadingController, which
 * this class and the board controllers both read and write. Retry, return and pay-to-continue
 * reload scenes, and every third level start or menu opening calls into the Android activity.
 */
using UnityEngine;
using System.Collections;

public class GameLevelController : MonoBehaviour
{
    public int normalBoardBottomPos = 0;
    public Camera gameCamera2D;
    public Animation stepAni;
    public GameObject panelStageClear, panelGameMenu,panelGameOver, panelBuyCoins;
    public UISprite shadeBackGround;
    public UILabel targetLevel;
    public UILabel targetScore;
    public float shadeAlpha;
    private GameObject goBtnMenu;

    public int nowGridIndex = 1;


    /// <summary>
    /// Reference sizes that Awake uses to derive the cell width and sprite scale for each entry of
    /// gsItems.
    /// </summary>
    public int normalBunWidth = 256;
    public int normalScreenWidth = 640;

    public int normalBoardWidth = 5;
    GameDbo dbo = new GameDbo();
    /// <summary>
    /// Seven identical size presets; the array is static, so the widths Awake computes are shared
    /// by every instance, and EnterGameNextLevel only ever uses index 5.
    /// </summary>
    public static GameSizeItem[] gsItems = new GameSizeItem[]{
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7),
            new GameSizeItem(10,20, 60F,0.234375f
                , 7)
             
		           };
	
	
	
    private bool gameOver = true;
	
	

    /// <summary>
    /// Singleton: the first instance to wake becomes Instance, and any later one removes only this
    /// component, leaving its GameObject alive.
    /// </summary>
    private static GameLevelController instance = null;
    public static GameLevelController Instance
    {
        get { return instance; }
    }

    public Camera GameCamera
    {
        get
        {
            return gameCamera2D;
        }
    }

    public int NowGridLevel
    {
        get { return nowGridIndex; }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        for (int i = 0; i < gsItems.Length; i ++ )
        {
            // The cell width is the screen width minus a border on each side, split across the
            // columns: with 10 columns, (640 − 2×5) / 10 = 63. bunScale is that width relative to
            // the 256-wide reference bun.
            gsItems[i].gridWidth = (normalScreenWidth - normalBoardWidth*2) / gsItems[i].columns;
            gsItems[i].bunScale = gsItems[i].gridWidth/normalBunWidth;
			
			Debug.Log(i+1 + "> GridWidth" + gsItems[i].gridWidth + ",BunScale:"+gsItems[i].bunScale);
        }
        //期盼60帧
        Application.targetFrameRate = 60;
    }

	// Use this for initialization
	void Start () {
        // Can be null if no object has that name; Update checks it only on the Menu key path.
        goBtnMenu = GameObject.Find("Button_ShowMenu");
        shadeBackGround.enabled = false;
        // Same panel, bar and delayed-start sequence that CheckLevelResult runs for a passed
        // level, with a 2.6 s delay instead of 2.5 s.
        AutoAdjustScreen();
        InitTargetPanel();

        //显示过关条
        ShowNextLevel();
        StartCoroutine(EnterGameNextLevel(2.6f));
	  
	}
	
	// Update is called once per frame
	void Update () {
        // Both the Menu and Escape keys press the menu button; only the Menu path checks that the
        // button was found.
        if (Input.GetKeyDown(KeyCode.Menu))
        {
            if (goBtnMenu != null)
            {
                SyvolinHelper.CallAnimationOnClickWithUIButton("Button_ShowMenu");
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            SyvolinHelper.CallAnimationOnClickWithUIButton("Button_ShowMenu");
        }
        if (shadeBackGround.enabled)
        {
            // Fades the shade in by 0.02 per frame until it passes the threshold: from 0 it stops
            // at 0.80 after 40 frames, about two-thirds of a second at the 60 fps target.
            if (shadeAlpha <= 0.78431f)
            {

                shadeAlpha += 0.02f;
                shadeBackGround.alpha = shadeAlpha;
            }
        }
	}

    public IEnumerator EnterGameNextLevel(float delayTime)
    {

	    // This flag is set before the wait; everything below runs only once the delay has passed.
	    LoadingController.lastLoadGame = true;
        yield return new WaitForSeconds(delayTime);
        Debug.Log("Enter1");
		LoadingController.gameStatus.playStatus = PlayStatus.Play;

        // Fixed preset; LoadingController.gameSize keeps it for other code, and the table gets its
        // size before it is shown and started.
        GameSizeItem curSize = gsItems[5];
        LoadingController.gameSize = curSize;
        BunTableController.Instance.SetGameTableSize(curSize);
        UserDataController.Instance.BeginNewGame();
        BunTableController.Instance.ShowGameTable();
        BunTableController.Instance.StartGameTable();
        // The per-game counters are reset once the board has started.
        LoadingController.stepBuyCount = Const.BUY_STEP_COUNT;
		
		LoadingController.runningBunCount = 0;
		LoadingController.curRowIndex=0;
		
		
    }

    public IEnumerator setShadeBackGround()
    {
        // Disables the shade 0.2 s after a scene load is requested.
        yield return new WaitForSeconds(0.2f);
        shadeBackGround.enabled = false;
    }
    /// <summary>
    /// 过关，记录当前，进入下一个等级
    /// </summary>
    /// 
    public void CheckLevelResult()
    {
        // Pass rule: the running total must reach the target, and an equal score counts as a pass.
        if (LoadingController.gameStatus.totalScore >= LoadingController.targetScore)
        {

            InitTargetPanel();

                //显示过关条
                ShowNextLevel();
                StartCoroutine(EnterGameNextLevel(2.5f));

        }
        else
        {

            OnGameOver();
        }
    }

    /// <summary>
    /// 显示进入下一关的动画
    /// </summary>
    public void ShowNextLevel()
    {
        GameObject panelTarget = GameObject.Find("Panel-Target");
        Animation ani = panelTarget.GetComponent<Animation>();
        ani.Play("ShowTargetBar");
		// Snapshot of the total at the start of the level; UseCoinToContinueGame restores the
		// score to this value.
		LoadingController.beforeLevelTotal = LoadingController.gameStatus.totalScore;
        LoadingController.playGameCount++;
		// On every third level start, counted across the session by the static counter, the
		// Android activity is asked to show its table screen.
		if(LoadingController.playGameCount%3==0)
		{
		    showTableScreen();
		}
    }

    /// <summary>
    /// 读取当前等级的关卡
    /// </summary>
    public void InitTargetPanel()
    {

        //进入下一关时，改变游戏状态为continue
        if (LoadingController.gameStatus.playStatus == PlayStatus.Next)
        {
            Debug.Log("Next:"+LoadingController.gameStatus.currentLevel);
            // The level advances only when the status is Next; any other status keeps it, so a
            // retry or a first start shows the current level.
            LoadingController.gameStatus.currentLevel += 1;
        }
        // Each call credits one coin, so every scene start and every passed level pays 1.
        dbo.AddCoin(1);
        // The target grows linearly: level 0 needs 1000 and level 2 needs 1000 + 2×2000 = 5000,
        // while the label shows level + 1.
        LoadingController.targetScore = (ulong)(1000 + LoadingController.gameStatus.currentLevel * 2000);
        targetLevel.text ="" + (LoadingController.gameStatus.currentLevel  + 1);
        targetScore.text = "" + LoadingController.targetScore;
		UserDataController.Instance.UpdateGameStateAll();
        BunLabelBarController.Instance.DestroyLevelPassTip();
    }

	
	/// <summary>
    /// 重置游戏
    /// </summary>
    public void ReTryGame()
    {
        // Full reset: score and level go to 0 under Retry status, which InitTargetPanel does not
        // advance.
        LoadingController.gameStatus.totalScore = 0;
        LoadingController.gameStatus.currentLevel = 0;
        LoadingController.gameStatus.playStatus = PlayStatus.Retry;
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("EasyClixClassic");
        StartCoroutine(setShadeBackGround());
    }

    /// <summary>
    /// 回到主登陆界面
    /// </summary>
    public void BackToMainFromGame()
    {
        // Also clears the target before leaving for the main scene.
        LoadingController.targetScore = 0;
        LoadingController.gameStatus.totalScore = 0;
        LoadingController.gameStatus.currentLevel = 0;
        Application.LoadLevel("LevelMain");
        StartCoroutine(setShadeBackGround());
    }
    /// <summary>
    /// 用钱继续游戏
    /// </summary>
    public void UseCoinToContinueGame()
    {
        //消费金钱
        if (dbo.ConsumeCoin(8))
        {
            // Costs 8 coins; with fewer, ConsumeCoin fails and nothing happens.
            BunTableController.Instance.PlayButtonSound();
            // The score returns to the level-start snapshot, dropping the points of the failed
            // attempt, and the reload uses Loading status, so InitTargetPanel keeps the level.
            LoadingController.gameStatus.totalScore = LoadingController.beforeLevelTotal;
			LoadingController.gameStatus.playStatus =PlayStatus.Loading;
            LoadingController.targetSceneName = "EasyClixClassic";
            Application.LoadLevel("EasyClixClassic");
            StartCoroutine(setShadeBackGround());
        }
    }

    public void OnPopupMenuHided()
    {
		// Only a pause is resumed; the end-of-level sweep, a game over or a board still dropping
		// in keep their state.
		if (LoadingController.gameStatus.playStatus == PlayStatus.Pause) {
			LoadingController.gameStatus.playStatus = PlayStatus.Play;
		}
		SetEnableFontCamera(true);
		
    }
    public void OnPopupMenuShowed()
    {
        // Every third menu opening also triggers the Android table screen.
        LoadingController.currentGameStopCount++;
        if (LoadingController.currentGameStopCount % 3 == 0)
        {
            showTableScreen();
        }
    }
    public void OnCoinNeed()
    {
        SyvolinHelper.CallAnimationOnClickWithUIButton("Button_AddCoin");
    }


    public void SetEnableFontCamera(bool isEnabled)
    {
        // Does nothing if the camera object or its Camera component is absent.
        GameObject goFront3DCameraHolder = GameObject.Find("Camera-UIRoot3D-Front");
        if (null != goFront3DCameraHolder)
        {
            Camera c = goFront3DCameraHolder.GetComponent<Camera>();
            if (null != c)
            {
                c.enabled = isEnabled;
            }
        }
    }

    public void OnGameOver()
    {
        Debug.Log("game over");
        // Enabling the shade starts the fade in Update.
        shadeBackGround.enabled = true;
        LoadingController.gameStatus.playStatus = PlayStatus.Failed;

        // A second call while the panel is already open adds no second leaderboard entry.
        if (!panelGameOver.activeSelf)
        {


            panelGameOver.SetActive(true);
            SyvolinHelper.CallAnimationOnClickWithUIButton("Button-GameOver_Show");

            // The game is the Classic mode, so its total goes on the Classic board.
            SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC);
            board.AddNewRecord(LoadingController.gameStatus.totalScore);
            board.SaveDataToFile();

        }
    }

    public void AutoAdjustScreen()
    {
        // These defaults of 60° and z = 0 stay in place for the 3:2, 4:3, 5:4 and unknown ratios.
        float cameraFOV = 60F;

        float cameraZ = 0f;
        ScreenAspectRatio ratio = SyvolinHelper.GetScreenAspectRatio();
        switch (ratio)
        {
            case ScreenAspectRatio.AR_16_10_1920x1200:
                cameraFOV = 63.25F;
                cameraZ = -30.6f;

                break;
            case ScreenAspectRatio.AR_16_9_1024x600:
                cameraFOV = 66.5f;
                cameraZ = -62f;
                break;
            case ScreenAspectRatio.AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576:
                cameraFOV = 68.8F;
                cameraZ = -84f;

                break;
            case ScreenAspectRatio.AR_3_2_480x320_960x640:
                break;
            case ScreenAspectRatio.AR_4_3_640x480_1024x768:
                break;
            case ScreenAspectRatio.AR_5_4_1280x1024:
                break;
            case ScreenAspectRatio.AR_5_3_800x480:
                
                cameraFOV = 65.4f;
                // That is, z = −52.
                cameraZ = -84f + 32f;

                break;
            case ScreenAspectRatio.AR_Unknown:
            default:
                break;
        }

        foreach (Camera cam in Camera.allCameras)
        {

            // The two game cameras are only moved along z; every other camera gets the field of
            // view instead.
            if (cam.name.Equals("Camera-Game-3D")|| cam.name.Equals("Camera-Game-Front"))
            {
                Vector3 pos = cam.transform.position;
                cam.transform.position = new Vector3(pos.x, pos.y, cameraZ);
            }
            else
            {
                cam.fieldOfView = cameraFOV;
            }




        }
    }

    public void showTableScreen()
    {
        // Calls the Java method of this name on the running Android activity, so it needs the
        // Android player and an activity that defines that method.
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("showTableScreen", string.Empty);
    }
    public void UploadTotalTopScore(string score)
    {
        AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Same bridge, passing the score as text to the method named by the constant.
        currentActivity.Call(Const.ANDROID_CALL_GOOGLE_PLUS_TotalHighScore, score);
    }
}
