/*
 * Loading-scene script that also serves as a static store of game state: its static fields hold
 * the current status, sizes, targets, scores and counters, and they outlive scene loads because
 * they belong to the class. Start begins an asynchronous load of targetSceneName.
 */
using UnityEngine;
using System.Collections;

public class LoadingController : MonoBehaviour {

	/// <summary>
	/// Read by Start, so it must be set before this component starts in order to load another
	/// scene.
	/// </summary>
	public static string targetSceneName = "LevelMain";
	public static int paramInt = 1; // 本参数用于跳转到某个关卡
	/// <summary>
	/// Shared status object whose playStatus the shop dialogs switch between Play, Pause and
	/// Failed.
	/// </summary>
	public static GameStatus gameStatus = new GameStatus ();
	public static GameSizeItem gameSize = new GameSizeItem();
	public static Target gameTarget = new Target ();

	public static ulong targetScore = 0;
	public static int popstarNum = 0; // 可消除图片数量
	public static int pointsLastTime = 0;
	public static int runningBunCount = 0; // 动态数量
	
	public static int maxRowIndex = 0;
	public static int curRowIndex = 0;
	public static float bunHeight = 0;
	public static int checkBugAfterHit = 0;
	public static int bunScore = 10;
	public static int rocketScore = 0;
	public static float lastMoveTime = 0;
	public static float lastMoveTime2 = 0;
	public static float lastMoveTime3 = 0;

	public static int currentGameCount = 0;
	public static int currentGameOverCount = 0;
	public static int currentGameStopCount = 0;
	public static int currentGameStageClearCount = 0;
	public static float durationGameTime = 0; // 规定时间用时
	public static Vector3 normalScreenPosition = new Vector3 (0,0,0);

	public static int currentCoinBuyUse = 0;
	public static int currentLevelPager = 1;

	public static int stepBuyCount = 0; // 获取绳子点，步数+5（5次）后，一次增加3步
	
	public static Vector3 bunNormalScale = new Vector3 (1f,1f,1f);
	public static ulong beforeLevelTotal = 0;
	public static bool lastLoadGame = true;

	public static int playGameCount = 0;

	// Use this for initialization
	void Start () {
		StartCoroutine (LoadScene ());
	}

	IEnumerator LoadScene ()
	{
		AsyncOperation async = Application.LoadLevelAsync (targetSceneName);
		// Suspends the coroutine until the load finishes; nothing runs afterwards.
		yield return async;
	}
}
