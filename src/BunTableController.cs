/*
 * Drives the board of a tile-matching game in Unity: it turns the level size into world positions
 * for each grid cell, spawns bun, frame and corner sprites from pools, and hands rule decisions
 * (grouping, falling, shifting left, hints) to a GameLogic instance. One instance registers itself
 * in Awake as a singleton, and other controllers call back into it for sounds, grid lookups and
 * push effects. Update runs only while the shared play status in LoadingController is Play: it
 * advances idle timers, settles the board once no bun is moving, shows a hint after a wait, and
 * ends the round when no group remains. A level is expected to go through SetGameTableSize, then
 * ShowGameTable, then StartGameTable, whose drop-in coroutine moves the status from Loading to
 * Play. A first tap selects a group and a second tap inside it pops the group, with scores sent to
 * UserDataController and BunLabelBarController.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class BunTableController : MonoBehaviour
{
    // public properties
	public static float normalScreenWidth = 640f;
	public static float normalScreenHeight = 960f;
	/// <summary>
	/// These statics are overwritten by SetGameTableSize for each level, so they always describe
	/// the level most recently laid out and are shared by any code that reads them.
	/// </summary>
	public static float normalGridWidth = 60;
	/// <summary>
	/// Replaced with the level's bunScale in SetGameTableSize; buns and frames use it as is, and
	/// corner sprites use it doubled.
	/// </summary>
	public static Vector3 normalScaleVector3 = new Vector3(0.25f, 0.25f, 0.25f);
	public static int normalGridColumnCount = 10;
	public static int normalGridRowCount = 10;
	public static int normalBunTypeCount = 10;

    /// <summary>
    /// The group currently selected or hinted; SelectGroup and SetTipsShow replace it, and PopGroup
    /// empties it after copying it.
    /// </summary>
    public List<GridCell> LastGroup { get { return lastGroup; } set { lastGroup = value; } }
    
    public GameObject bunPrefab;
    public GameObject bunFramePrefab;
    public GameObject bunCorner;
    /// <summary>
    /// Colour particle prefabs returned by GetParticleByBunType, one per bun colour.
    /// </summary>
    public GameObject effectTypeBlue;
    public GameObject effectTypeGreen;
    public GameObject effectTypeOrange;
    public GameObject effectTypePurple;
    public GameObject effectTypeRed;
    public GameObject effectTypeYellow;
    public GameObject effectType;

    public GameObject effectStageClear;
    public GameObject effectFlame;
	public GameObject effectExplode;

	public Color setColor;

	public GameObject Sparks;

	public AudioClip audioClipGameStart;
	public AudioClip audioClipCoins;
	public AudioClip audioClipButton;
	public AudioClip audioClipBombexplosion;
	public AudioClip audioClipBlockturn;
	public AudioClip audioClipScoreadded;
	public AudioClip audioClipTimeadded;
	public AudioClip audioClipElectricity;
	public AudioClip audioClipDiggerRolling;
	public AudioClip audioClipTargetboard;
	public AudioClip audioClipRollingAward;
	public AudioClip audioClipBlockshint;
	public AudioClip audioClipBlocksmatched;
	public AudioClip audioClipBoosterfire;
	public AudioClip audioClipBoostergain;
	public AudioClip audioClipUnlock;
	public AudioClip audioClipDrill1;
	public AudioClip audioClipDrill2;
	public AudioClip audioClipRocketStart;
	public AudioClip audioClipRocketFly;
	public AudioClip audioClipRocketbomb;
	public AudioClip audioClipPopStar;
	public AudioClip audioClipPopClear;
	public AudioClip audioClipPopSelect;
	public AudioClip audioClipPopLanding;
	public AudioClip audioClipPopCheer;
	public AudioClip audioClipPopApplause;
	public AudioClip audioClipButtonSound;

	/// <summary>
	/// Written to the AudioSource before every one-shot sound.
	/// </summary>
	public float maxDistance = 500f;

	public static BunTableController Instance { get { return instance; } }
    
    // singleton
    private static BunTableController instance = null;
	/// <summary>
	/// Owns GameGrid (cells with their Bun and Frame), CellPos and the match rules; this controller
	/// builds the visuals and forwards rule calls to it.
	/// </summary>
	private GameLogic gameLogic = new GameLogic();

	/// <summary>
	/// Screen-pixel centre of column 0 and row 0, computed in SetGameTableSize; later cells are
	/// offset from these by whole grid steps.
	/// </summary>
	private float posLeft;
    private float posBottom;

    private List<GridCell> lastGroup;
    private CellGroupItem preEffectGroup = new CellGroupItem();

    private float normalScale = 1.0f;
    private GridCell tCell;
    /// <summary>
    /// World positions of cell centres, sized for the largest grid; only the first columns × rows
    /// entries are filled for the current level.
    /// </summary>
    private Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
    
    /// <summary>
    /// Set while any bun is running so that CheckTable runs the fall and left-shift checks once
    /// after the board comes to rest, rather than on every idle frame.
    /// </summary>
    private bool isDirty;

    private float lastPlay;
    /// <summary>
    /// Either 1 or 0, chosen in Start from the "isMuted" preference; every Play* method passes it
    /// to PlayOneShot.
    /// </summary>
    private float volume = 1.0f;
    
    private void Awake() {
        // A second controller removes only this component, not its GameObject, and returns before
        // creating pools, so the first instance stays the singleton.
        if (instance != null && instance != this) {
            Destroy(this);
            return;
        }
        instance = this;
        
        // Frames and corners get one pooled object per cell, while the bun pool holds twice that,
        // since buns spawned by CreateNewBunWithPos for push effects draw from the same pool.
        poolSpriteBun = new GameObjectPool(bunPrefab, (uint)(Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT * 2), null, true);
        poolSpriteFrame = new GameObjectPool(bunFramePrefab, (uint)(Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT), null, true);
        poolSpriteCorner = new GameObjectPool(bunCorner, (uint)(Const.MAX_COLS_COUNT * Const.MAX_ROWS_COUNT), null, true);
    }
    
    protected GameObjectPool poolSpriteBun;
    protected GameObjectPool poolSpriteFrame;    
    protected GameObjectPool poolSpriteCorner;
    
    private Camera myFrontCamera;

    // sounds
    public void PlayPopStar() {
        // Every Play* method below follows this pattern: set the range, then fire a one-shot at
        // the current volume, so muted effects still play, only at volume 0.
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopStar, volume);
    }

    public void PlayPopClear() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopClear, volume);
    }

    public void PlayPopSelect() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopSelect, volume);
    }

    public void PlayPopLanding() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopLanding, volume);
    }

    public void PlayPopCheer() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopCheer, volume);
    }

    public void PlayPopApplause() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipPopApplause, volume);
    }

    public void PlayGameStart() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipGameStart, volume);
    }

    public void PlayCoins() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipCoins, volume);
    }

    public void PlayButton() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipButton, volume);
    }

    public void PlayBombexplosion() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBombexplosion, volume);
    }

    public void PlayBlockturn() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBlockturn, volume);
    }

    public void PlayScoreadded() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipScoreadded, volume);
    }

    public void PlayTimeadded() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipTimeadded, volume);
    }

    public void PlayElectricity() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipElectricity, volume);
    }

    public void PlayDiggerRolling() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipDiggerRolling, volume);
    }

    public void PlayTargetboard() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipTargetboard, volume);
    }

    public void PlayRollingAward() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipRollingAward, volume);
    }

    public void PlayBlockshint() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBlockshint, volume);
    }

    public void PlayBlocksmatched() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBlocksmatched, volume);
    }

    public void PlayBoosterfire() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBoosterfire, volume);
    }

    public void PlayBoostergain() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipBoostergain, volume);
    }

    public void PlayUnlock() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipUnlock, volume);
    }

    public void PlayDrill1() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipDrill1, volume);
    }

    public void PlayDrill2() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipDrill2, volume);
    }

    public void PlayRocketStart() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipRocketStart, volume);
    }

    public void PlayRocketFly() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipRocketFly, volume);
    }

    public void PlayRocketbomb() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipRocketbomb, volume);
    }

    public void PlayButtonSound() {
        audio.maxDistance = maxDistance;
        audio.PlayOneShot(audioClipButtonSound, volume);
    }
    
    private void Start () {
        // Clears the rocket score held in LoadingController at the start of each board scene.
        LoadingController.rocketScore = 0;

		Sparks.SetActive(false);
        
        // Background music defaults to on, because the key's fallback is 1; effects default to
        // audible, because "isMuted" falls back to 0.
        if (PlayerPrefs.GetInt("isMutedBg", 1) == 1) {
            audio.Play();
        } else {
            audio.Pause();
        }
        if (PlayerPrefs.GetInt("isMuted") == 0) {
            volume = 1.0f;
        } else {
            volume = 0.0f;
        }
        
        // The start jingle plays only when no score has been earned yet, so a later level on a
        // running total stays quiet.
        if (LoadingController.gameStatus.totalScore == 0) {
        	PlayGameStart();
        }
    }

	private void Update () {
		// Nothing below runs during Loading, Waiting or Next, so the idle timers pause while the
		// board animates or ends.
		if (LoadingController.gameStatus.playStatus != PlayStatus.Play) {
			return;
		}

		// Both timers are reset to -1 rather than 0 elsewhere, so after a reset the next hint or
		// check waits one second longer than its constant.
		LoadingController.lastMoveTime += Time.deltaTime;
        LoadingController.lastMoveTime3 += Time.deltaTime;

        // Settling runs before the hint check, so a hint is drawn from the board after any pending
        // fall or left shift.
        CheckTable();

        if (LoadingController.lastMoveTime >= Const.TimeShowTips) {
            SetTipsShow();
            LoadingController.lastMoveTime = -1.0f;
        }

		LoadingController.lastMoveTime2 += Time.deltaTime;
		// The end-of-round check waits until no bun is moving and the board has been idle for
		// TimeShowTipsOfDie.
		if (LoadingController.runningBunCount == 0 && LoadingController.lastMoveTime2 >= Const.TimeShowTipsOfDie) {
            CheckOver();
            LoadingController.lastMoveTime2 = -1.0f;
        }
	}

	// define level
	public void SetGameTableSize(GameSizeItem curSize) {

        // Waiting keeps Update idle while cell positions are rebuilt.
        LoadingController.gameStatus.playStatus = PlayStatus.Waiting;

		gameLogic.GameSize = curSize;

		normalGridWidth = curSize.gridWidth;
		normalGridColumnCount = curSize.columns;
		normalGridRowCount = curSize.rows;
		normalBunTypeCount = curSize.bunTypeCount;

		// Example: a 640 × 960 screen with 60-pixel cells and 10 columns gives scale 1 and posLeft
		// = (640 − 600) / 2 + 30 = 50, so column centres fall at 50, 110, … 590; posBottom is half
		// a cell plus the board's scaled bottom offset.
		normalScale = Screen.height / normalScreenHeight; 
        posLeft = (Screen.width - normalGridWidth * normalGridColumnCount * normalScale) / 2.0f + normalGridWidth * normalScale / 2.0f;
        posBottom = normalGridWidth * normalScale / 2.0f + GameLevelController.Instance.normalBoardBottomPos * normalScale;

        normalScaleVector3 = new Vector3(curSize.bunScale, curSize.bunScale, curSize.bunScale);

	    for (int x = 0; x < normalGridColumnCount; ++x) {
	        for (int y = 0; y < normalGridRowCount; ++y) {
                float scX = posLeft + x * normalGridWidth * normalScale;
                float scY = posBottom + y * normalGridWidth * normalScale;
	            // This object's z is passed as the camera depth, so all cell positions sit at that
	            // distance from the game camera.
	            GridPos[x,y] = GameLevelController.Instance.GameCamera.ScreenToWorldPoint(new Vector3(scX, scY, gameObject.transform.position.z));
	        }
	    }
	}

    // bun
	public void ShowGameTable() {
	    // Marks any old buns Born and drops frame references, then disables every pooled object,
	    // so the board starts empty before GameLogic picks new types and one frame is spawned per
	    // cell.
	    for (int x = 0; x < normalGridColumnCount; ++x) {
	        for (int y = 0; y < normalGridRowCount; ++y) {
	            if (null != gameLogic.GameGrid[x,y].Bun) {
	                gameLogic.GameGrid[x,y].Bun.Status = BunStatus.Born;
	            }
	            if (null != gameLogic.GameGrid[x,y].Frame) {
	                gameLogic.GameGrid[x,y].Frame = null;
	            }
	        }
	    }
	    
	    // DisableGameObject also resets each bun to an empty type and status and empties each
	    // frame, so pooled objects carry no state into the next Spawn.
	    poolSpriteBun.ForEach(DisableGameObject, false);
	    poolSpriteFrame.ForEach(DisableGameObject, false);
	    poolSpriteCorner.ForEach(DisableGameObject, false);
	    
	    gameLogic.InitTableBunTypes();

	    for (int i = 0; i < normalGridColumnCount; ++i) {
	        for (int j = 0; j < normalGridRowCount; ++j) {
	            GameObject gosf = CreateNewFrameWithGridXY(i, j);
	            gosf.transform.localScale = normalScaleVector3;
	        }
	    }
	}

	/// <summary>
	/// Spawns one bun per cell with the type GameLogic chose and a corner sprite parented to it,
	/// then lifts each bun 150 units so PopBunStartLogic can drop them into place.
	/// </summary>
	public void StartGameTable() {
	    for (int i = 0; i < normalGridColumnCount; ++i) {
	        for (int j = 0; j < normalGridRowCount; ++j) {
	            GameObject go = CreateNewBunWithGridXY(i, j);
	            SpriteBun sb = go.GetComponent<SpriteBun>();
	            sb.Type = gameLogic.GameGrid[i,j].Type;
	            sb.Status = BunStatus.Born;
	            sb.Col = i;
	            sb.Row = j;
	            // The grid cell keeps a reference to its bun; later logic reads Type, Col and Row
	            // through this reference.
	            gameLogic.GameGrid[i,j].Bun = sb;
                gameLogic.GameGrid[i,j].Bun.transform.localScale = normalScaleVector3;

	            GameObject gof = CreateNewCornerWithGridXY(i, j);
	            gof.transform.localScale = normalScaleVector3 * 2.0f;
	            gof.transform.parent = sb.transform;
                gameLogic.GameGrid[i,j].Bun.CornerSprite = gof.GetComponent<tk2dSprite>();
				// The lift is undone by the 150-unit subtraction in PopBunStartLogic.
				gameLogic.GameGrid[i,j].Bun.transform.position += new Vector3(0, 150, 0);
	        }
	    }
		// Loading keeps taps and Update idle until LoadTableToFullScreenWithDelay switches the
		// status to Play.
		LoadingController.gameStatus.playStatus = PlayStatus.Loading;
		StartCoroutine(PopBunStartLogic());
    }
    
    // push logic
    private IEnumerator PushBunDie(float delay, int x, int y) {
        // After the delay, kills the bun at (x, y) unless it is a Wall or Pet; a Push bun is first
        // retyped to an empty movable bun. Cells off the board or below curRowIndex come back null
        // and are skipped.
        yield return new WaitForSeconds(delay);
        GridCell cell = GetGridCellByXY(x, y);
        if (cell != null) {
            if (cell.Type.Effect == BunEffect.Push) {
                cell.Bun.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 1);
            }
            if (cell.Type.Effect != BunEffect.Wall) {
                if (cell.Type.Effect != BunEffect.Pet) {
                    cell.Bun.Status = BunStatus.Die;
                }
            }
        }
    }
    
	/// <summary>
	/// Spawns a locked Push bun riding on go, attaches a prefab loaded from Resources, and
	/// schedules kills across columns 0–7 of row y while go tweens to target over TimePushMove;
	/// OnPushMoved then destroys go and resumes play.
	/// </summary>
	public void DoPushEffectFromLeft(GameObject go, Vector3 target, int no, int y) {
        GameObject boxy = Instance.CreateNewBunWithPos(go.transform.position);
        SpriteBun sbBoxy = boxy.GetComponent<SpriteBun>();
        sbBoxy.Status = BunStatus.Moving;
        sbBoxy.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Locked, 0);

        tk2dSprite spBoxy = sbBoxy.GetComponent<tk2dSprite>();
        spBoxy.SwitchCollectionAndSprite(spBoxy.collection, spBoxy.GetSpriteIdByName("push_move_left"));
        sbBoxy.transform.position = new Vector3(go.transform.position.x + 20, go.transform.position.y + 20, go.transform.position.z);
        sbBoxy.transform.localScale = normalScaleVector3;
        // Parenting to go makes the Push bun and its attached effect follow the tween and be
        // destroyed together with go.
        sbBoxy.transform.parent = go.transform;
        
        GameObject pbPush4 = Resources.Load("ball 11") as GameObject;
        GameObject goPush4 = Instantiate(pbPush4) as GameObject;
        goPush4.transform.parent = sbBoxy.transform;
        goPush4.transform.position = sbBoxy.transform.position;
        goPush4.transform.position = goPush4.transform.position + new Vector3(-20, -10, 0);
		goPush4.transform.localScale = new Vector3(10.0f, 10.0f, 10.0f);
        goPush4.SetActive(true);
		PlayDrill1();

		// Column i dies at i × TimePushMove / 8, so the sweep moves left to right and column 7
		// dies at seven eighths of the move.
		float pushSpace = Const.TimePushMove / 8.0f;
		for (int i = 0; i < 8; ++i) {
		    float pushTime = i * pushSpace;
	        StartCoroutine(PushBunDie(pushTime, i, y));
		}
		
        Vector3 posA = go.transform.position;
        Vector3 posB = target;
        Vector3[] path = new Vector3[] { posA, (posA + posB) / 2.0f, posB };
        Hashtable pathHash = new Hashtable();
        pathHash.Add("Time", Const.TimePushMove);
        pathHash.Add("LoopType", iTween.LoopType.none);
        pathHash.Add("EaseType", iTween.EaseType.linear);
        pathHash.Add("OnComplete", "OnPushMoved");
        pathHash.Add("OnCompleteTarget", gameObject);
        pathHash.Add("OnCompleteParams", go);
        pathHash.Add("Path", path);

        iTween.MoveTo(go, pathHash);
    }

	/// <summary>
	/// Waits one full TimePushMove before starting, so if both push effects are started together
	/// this right-hand sweep begins as the left one ends.
	/// </summary>
	public IEnumerator DoPushEffectFromRight(GameObject go, Vector3 target, int no, int y) {
	    yield return new WaitForSeconds(Const.TimePushMove);
	    
        GameObject pushKing = Instance.CreateNewBunWithPos(go.transform.position);
        SpriteBun bulldozer = pushKing.GetComponent<SpriteBun>();
        bulldozer.Status = BunStatus.Moving;
        bulldozer.Type = new TypeSet(BunEffect.Push, BunType.Other, BunAction.Locked, 0);
        tk2dSprite spBulldozer = bulldozer.GetComponent<tk2dSprite>();
        spBulldozer.SwitchCollectionAndSprite(spBulldozer.collection, spBulldozer.GetSpriteIdByName("push_move"));
        bulldozer.transform.position = new Vector3(go.transform.position.x - 20, go.transform.position.y + 20, go.transform.position.z);
        bulldozer.transform.localScale = normalScaleVector3;
        bulldozer.transform.parent = go.transform;
        
        GameObject pbPush4 = Resources.Load("ball 11") as GameObject;
        GameObject goPush4 = Instantiate(pbPush4) as GameObject;
        goPush4.transform.parent = bulldozer.transform;
        goPush4.transform.position = bulldozer.transform.position;
        goPush4.transform.position = goPush4.transform.position + new Vector3(20, -10, 0);
		goPush4.transform.localScale = new Vector3(10.0f, 10.0f, 10.0f);
        goPush4.SetActive(true);
		PlayDrill2();

		float pushSpace = Const.TimePushMove / 8.0f;
		int i = 7;
		while (i >= 0) {
		    // Example: i = 7 dies at 0 and i = 0 at 7 × pushSpace, so kills run right to left.
		    float time = (7 - i) * pushSpace;
	        StartCoroutine(PushBunDie(time, i, y));
	        i--;
		}
		
        Vector3 posA = go.transform.position;
        Vector3 posB = target;
        Vector3[] path = new Vector3[] { posA, (posA + posB) / 2.0f, posB };
        Hashtable pathHash = new Hashtable();
        pathHash.Add("Time", Const.TimePushMove);
        pathHash.Add("LoopType", iTween.LoopType.none);
        pathHash.Add("EaseType", iTween.EaseType.linear);
        pathHash.Add("OnComplete", "OnPushMoved");
        pathHash.Add("OnCompleteTarget", gameObject);
        pathHash.Add("OnCompleteParams", go);
        pathHash.Add("Path", path);

        iTween.MoveTo(go, pathHash);
    }

	/// <summary>
	/// Called by iTween through OnCompleteTarget with go as the parameter when the push tween ends.
	/// </summary>
	public void OnPushMoved(GameObject go) {
        DestroyImmediate(go);
        
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}
    
	// change camera ending
	public void MoveToPosition(GameObject go, Vector3 target, float moveTime, float delay) {
        // The path runs through the midpoint of start and target, so with linear easing the object
        // moves straight to target over moveTime after the delay.
        Vector3 posA = go.transform.position;
        Vector3 posB = target;
        Vector3[] path = new Vector3[] { posA, (posA + posB) / 2.0f, posB };
        Hashtable pathHash = new Hashtable();
        pathHash.Add("Time", moveTime);
        pathHash.Add("Delay", delay);
        pathHash.Add("LoopType", iTween.LoopType.none);
        pathHash.Add("EaseType", iTween.EaseType.linear);
        pathHash.Add("OnComplete", "MoveOnCompleted");
        pathHash.Add("OnCompleteTarget", gameObject);
        pathHash.Add("OnCompleteParams", go);
        pathHash.Add("path", path);

        iTween.MoveTo(go, pathHash);
        StartCoroutine(PlayRollingAwardSound());
	}
	
	private IEnumerator PlayRollingAwardSound() {
        // Fires 2.8 seconds after MoveToPosition is called, regardless of the moveTime or delay
        // passed to it.
        yield return new WaitForSeconds(3.0f - 0.2f);
		PlayRollingAward();
	}
	
	private void MoveOnCompleted(GameObject go) {
		// Recomputes GameLogic's cell positions before play resumes after the move.
		gameLogic.CellPosReset();
		LoadingController.gameStatus.playStatus = PlayStatus.Play;
	}

	// tile gameboard
	public void SetFrameType(int x, int y, TypeSet type) {
	}
	public void setFrameBackground(int x, int y, bool isSet) {
	    // Needs the frame spawned by ShowGameTable; before that the cell's Frame is null.
	    gameLogic.GameGrid[x, y].Frame.SetBackground(isSet);
	}

	// game logic
	public void CheckOver() {
		// An empty result means no selectable group is left, so the end-of-round sequence starts.
		List<GridCell> group = gameLogic.TipsShow();
		if (group.Count == 0) {
			LoadingController.lastMoveTime = -1.0f;
			CheckDiedAndFinalPop();
		}
	}
	
	/// <summary>
	/// Lights up one available group as a hint, in place of any selection, and starts its
	/// one-second tween. SelectFace2 then puts the normal face back.
	/// </summary>
	public void SetTipsShow() {
		ClearGroup();
		lastGroup = gameLogic.TipsShow();
		// Restarts the hint timer; since the hint becomes lastGroup, a tap on any hinted bun pops
		// it when the group has at least two cells.
		LoadingController.lastMoveTime = -1.0f;

		if (lastGroup.Count > 0) {
			PlayPopSelect();
			foreach (GridCell item in lastGroup) {
				item.Bun.SelectFace();
				
				Hashtable hashSimpleTip = new Hashtable();
				hashSimpleTip.Add("Name", "TipMove");
				hashSimpleTip.Add("Time", 1.0f);
				hashSimpleTip.Add("LoopType", iTween.LoopType.none);
				hashSimpleTip.Add("EaseType", iTween.EaseType.linear);
				hashSimpleTip.Add("OnCompleteTarget", gameObject);
				hashSimpleTip.Add("OnComplete", "SelectFace2");
				hashSimpleTip.Add("OnCompleteParams", item.Bun.gameObject);
				iTween.MoveTo(item.Bun.gameObject, hashSimpleTip);
			}
		}
	}
	
	public void SelectFace2(GameObject go){
	    // Called by iTween when the hint tween completes, putting back the bun's normal image.
	    go.GetComponent<SpriteBun>().SetBunImage();
	}
	
	// game logic for bun
	public void OnBunHit(SpriteBun bun) {
		// Taps are ignored unless play is active and no bun is still moving.
		if (LoadingController.gameStatus.playStatus == PlayStatus.Play && LoadingController.runningBunCount == 0) {
			GridCell clickCell = GetGridCellByXY(bun.Col, bun.Row);
			
			// A tap inside the current group of two or more pops it; any other tap replaces the
			// selection.
			if (lastGroup != null && lastGroup.Count > 1 && lastGroup.Contains(clickCell)) {
				// Both idle timers restart, so no hint or end check fires during the pop.
				LoadingController.lastMoveTime = -1.0f;
		        LoadingController.lastMoveTime3 = -1.0f;
				
				PopGroup();
				
			} else {
				
				SelectGroup(clickCell);
			
			}
		}
	}
	
	public void ClearGroup() {
		// Restores each bun's normal face but leaves the list itself intact; callers replace or
		// clear it.
		if (lastGroup != null && lastGroup.Count > 0) {
			foreach (GridCell item in lastGroup) {
				Debug.Log("SetBunImage");
				item.Bun.SetBunImage();
			}
		}
	}
	
	public void SelectGroup(GridCell cell) {
		// Groups of fewer than two cells are emptied so nothing stays selected; larger groups get
		// the selected face, a 0.07-second hop and a score preview.
		List<GridCell> groupCells = gameLogic.GetHitCellGroup(cell);
		ClearGroup();
		lastGroup = groupCells;
		if (lastGroup == null || lastGroup.Count < 2) {
			if (lastGroup != null) {
				lastGroup.Clear();			
			}
		} else {
			foreach (GridCell tCell in lastGroup) {
	            Vector3 pos = tCell.Bun.transform.position;
	            tCell.Bun.SelectFace();

				// Points 0 and 4 are the start, 2 is the peak 8 up and 15 nearer in z, and 1 and 3
				// are the midpoint, so each bun hops out and returns.
				Vector3[] Path = new Vector3[5];
				Path[0] = tCell.Bun.transform.position;
				Path[2] = new Vector3(pos.x, pos.y + 8, pos.z - 15);
				Path[1] = (Path[0] + Path[2]) / 2.0f;
				Path[3] = Path[1];
				Path[4] = Path[0];
				Hashtable hashTip = new Hashtable();
				hashTip.Add("Name", "TipMove");
				hashTip.Add("Time", 0.07f);
				hashTip.Add("LoopType", iTween.LoopType.none);
				hashTip.Add("EaseType", iTween.EaseType.linear);
				hashTip.Add("OnCompleteTarget", gameObject);
				hashTip.Add("path", Path);
				iTween.MoveTo(tCell.Bun.gameObject, hashTip);
	        }
	        
		    PlayPopSelect();
            // Sum of (2i + 1) × 5 over the group, which equals 5n²: three buns give 5 + 15 + 25 =
            // 45. PopStar later shows the same per-bun values.
            ulong groupScore = 0;
            for (int i = 0; i < lastGroup.Count; i++) {
                groupScore += (ulong)((2 * i + 1) * 5);
            }
            UserDataController.Instance.OneTouchPoints(groupScore, lastGroup.Count);
		}
	}
	
	public void PopGroup() {
		// A copy is handed to the coroutine because lastGroup is cleared right after it starts.
		List<GridCell> list = new List<GridCell>();
		foreach (GridCell tCell in lastGroup) {
			list.Add(tCell);
		}
		StartCoroutine(PopStar(list));

        lastGroup.Clear();
	}
	
    /// <summary>
    /// Sorted top row first, left to right; one bun dies every 0.05 seconds with a label of (2i +
    /// 1) × 5, so later buns in the order show larger values. Setting Die hands removal to the bun.
    /// </summary>
    public IEnumerator PopStar(List<GridCell> list) {
        UserDataController.Instance.GoodLabelShow(list.Count);
	    list.Sort(CompareByColRow);
        for (int i = 0; i < list.Count; ++i) {
            yield return new WaitForSeconds(0.05f);
            PlayPopStar();
            BunLabelBarController.Instance.AddScoreLabel(GameLevelController.Instance.GameCamera.WorldToScreenPoint(list[i].Bun.transform.position), (2 * i + 1) * 5, 0);
            
            list[i].Bun.Status = BunStatus.Die;
        }
	}

	public IEnumerator FinalPopStar(List<GridCell> list) {
        // Runs only from Play and switches to Next at once, so Update stops and a second call
        // falls through to the else branch.
        if (LoadingController.gameStatus.playStatus == PlayStatus.Play) {
    	    LoadingController.gameStatus.playStatus = PlayStatus.Next;
    	    list.Sort(CompareByColRow);
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < list.Count; ++i) {
                // Only the first eight pops wait 0.2 seconds before them; every bun after the
                // eighth pops in the same frame as the eighth.
                if (i < 8) {
                    yield return new WaitForSeconds(0.2f);
                }
                PlayPopClear();
                
                list[i].Bun.Status = BunStatus.Die;
            }
            // Leaves time for the last pops before the level result is checked.
            yield return new WaitForSeconds(1.6f);
			GameLevelController.Instance.CheckLevelResult();
        } else {
            yield return new WaitForSeconds(0);
        }
	}
	
    /// <summary>
    /// Null cells sort first; otherwise a higher Row comes first and, within a row, a lower Col.
    /// Example: (col 2, row 5) precedes (col 0, row 3). Two non-null cells in the same row never
    /// compare as equal.
    /// </summary>
    public int CompareByColRow(GridCell x, GridCell y) {
        if (x == null) {
            if (y == null) {
                return 0;
            }
            return -1;
        }
        if (y == null) {
            return 1;
        }
        if (x.Bun.Row == y.Bun.Row) {
            if (x.Bun.Col < y.Bun.Col) {
                return -1;
            }
            return 1;
        } else if (x.Bun.Row > y.Bun.Row) {
            return -1;
        }
        return 1;
    }

	public void CheckDiedAndFinalPop() {
		List<GridCell> deadCell = new List<GridCell>();
		List<GridCell> tempGroup = new List<GridCell>();
		// Re-checks that no group remains, so a stale call does nothing while a move is still
		// possible.
		tempGroup.AddRange(gameLogic.TipsShow());
		if (tempGroup.Count > 0) {
			tempGroup.Clear();
			return;
		}
	    for (int i = 0; i < normalGridColumnCount; ++i) {
	        for (int j = 0; j < normalGridRowCount; ++j) {
		        // Compares enum values, so which bun types count depends on BunType's declaration
		        // order; each cell whose type lies above Bun is popped in the final sequence.
		        if (gameLogic.GameGrid[i, j].Bun.Type.Set > BunType.Bun) {
			        deadCell.Add(gameLogic.GameGrid[i, j]);
		        }
	        }
	    }
		StartCoroutine(FinalPopStar(deadCell));
	}

	// bun check and move
	public IEnumerator PopBunStartLogic() {
		
        // TotalUseTime keeps the longest column's summed delays so play starts only after every
        // column has landed.
        float TotalUseTime = 0.0f;
        for (int i = 0; i < normalGridColumnCount; ++i) {
            yield return 0.2f;
            float columnTimeCounter = 0.0f;
            // Each bun in the top REAL_ROWS_COUNT rows swaps with the cell REAL_ROWS_COUNT below;
            // its delay t is 0.05 s plus 0.01 s times a random whole number below REAL_ROWS_COUNT.
            for (int j = normalGridRowCount - Const.REAL_ROWS_COUNT; j < normalGridRowCount; ++j) {
                float t = 0.05f + UnityEngine.Random.Range(0, Const.REAL_ROWS_COUNT) * 0.01f;
                
	            // Delays accumulate within a column, so buns in one column land one after another
	            // rather than together.
	            columnTimeCounter += t;
	
	            SpriteBun from = gameLogic.GameGrid[i,j].Bun;
	            SpriteBun to = gameLogic.GameGrid[i, j - Const.REAL_ROWS_COUNT].Bun;
	            
	            // The two buns trade target positions, and both are lowered 150 units to undo the
	            // lift from StartGameTable; from animates there while to snaps at once.
	            from.TargetPosition = to.transform.position;
	            to.TargetPosition = from.transform.position;
	            from.TargetPosition -= new Vector3(0, 150, 0);
	            to.TargetPosition -= new Vector3(0, 150, 0);
	            
	            from.MoveToPosition(from, from.TargetPosition, BunStatus.Yes, iTween.EaseType.linear, 0.2f, columnTimeCounter);
				to.transform.position = to.TargetPosition;
	
	            // Swaps their grid data so GameGrid matches where the buns now sit.
	            gameLogic.ExchangeBunData(from, to);
	        }
	        if (columnTimeCounter > TotalUseTime) {
	            TotalUseTime = columnTimeCounter;
	        }
        }
        // Adds a 0.1-second margin after the slowest column before play begins.
        TotalUseTime += 0.1f;
        StartCoroutine(LoadTableToFullScreenWithDelay(TotalUseTime));
	}

    private IEnumerator LoadTableToFullScreenWithDelay(float delay) {
        yield return new WaitForSeconds(delay);
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }
    
    // change bun face when clear group
	public void HitWrongTips(SpriteBun bun) {
        // Buns without a corner sprite get no marker.
        if (bun.CornerSprite == null) {
            return;
        }
        Vector3 pos = bun.CornerSprite.transform.localPosition;
		// Spawns a pooled corner offset (+32, −32) from the bun's corner, tints it red and fades
		// it out over TimeHidden; OnTipsHidden then destroys it.
		GameObject go = poolSpriteCorner.Spawn(pos, Quaternion.identity);
		go.transform.parent = bun.transform;
		go.transform.localRotation = new Quaternion(0,0,0,0);
		go.transform.localPosition = new Vector3(pos.x + 32, pos.y - 32, pos.z);
		go.transform.localScale = normalScaleVector3 * 2.0f;

	    tk2dSprite sp = go.GetComponent<tk2dSprite>();
        sp.SwitchCollectionAndSprite(sp.collection, sp.GetSpriteIdByName("wrong_hit"));
        sp.color = new Color(255, 255, 255, 254);
		go.renderer.material.SetColor("_Color", Color.red);

        Hashtable hash = new Hashtable();
        hash.Add("time", Const.TimeHidden);
        hash.Add("alpha", 0);
        hash.Add("OnComplete", "OnTipsHidden");
        hash.Add("OnCompleteTarget", gameObject);
        hash.Add("OnCompleteParams", go);
        iTween.FadeTo(go, hash);
    }

    public void OnTipsHidden(GameObject go) {
        DestroyImmediate(go); 
    }

    // use in spritebun
	public ArrayList GetNextCells(int x, int y) {
	    // Wraps GameLogic's ref-parameter version with a fresh list for each call.
	    ArrayList next = new ArrayList();
		gameLogic.GetNextCells(x, y, ref next);
		return next;
	}
	
	/// <summary>
	/// These members forward straight to GameLogic, so SpriteBun can reach the rules through the
	/// singleton.
	/// </summary>
	public int FindPositionToLeftX(GridCell cell) {
		return gameLogic.FindPositionToLeftX(cell);
	}
	  
	public int FindPositionToFallY(GridCell cell) {
		return gameLogic.FindPositionToFallY(cell);
	}
	
	public void CheckTableBunFall() {
		gameLogic.CheckTableBunFall();
	}
	  
	public void CheckTableBunLeft() {
		gameLogic.CheckTableBunLeft();
	}
	
	public void BunFallColumn(int x, int y) {
		gameLogic.BunFallColumn(x, y);
	}
	
	public void SetGridCellType(int x, int y, TypeSet type) {
	    gameLogic.SetGridCellType(x, y, type);
	}
	
	public GridCell GetGridCellByXY(int x, int y) {
	    // Returns null when x lies outside [0, columns) or y outside [curRowIndex, rows), so rows
	    // below curRowIndex count as off the board.
	    if (x >= 0 && y >= LoadingController.curRowIndex && x < normalGridColumnCount && y < normalGridRowCount) {
	        return gameLogic.GameGrid[x, y];
	    }
	    return null;
	}

	public void SetGameTarget(BunEffect effect, BunType type, int val) {
	}
	 
	private GameObject CreateNewBunWithGridXY(int x, int y) {
		Vector3 pos = GridPos[x,y];
		GameObject go = poolSpriteBun.Spawn(pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		go.transform.localRotation = new Quaternion(0, 0, 0, 0);
        // CellPos records the bun's resulting world position; RandomLauncher and CellPosReset work
        // from these values.
        gameLogic.CellPos[x, y] = go.transform.position;

		return go;
	}
	  
	public GameObject CreateNewBunWithPos(Vector3 pos) {
		// Same as the grid version but records nothing in CellPos, so these buns are outside
		// GameLogic's position table.
		GameObject go = poolSpriteBun.Spawn(pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(pos.x, pos.y, 0);
		go.transform.localRotation = new Quaternion(0, 0, 0, 0);
		return go;
	}
	  
	private GameObject CreateNewCornerWithGridXY(int x, int y) {
		Vector3 pos = GridPos[x,y];
		GameObject go = poolSpriteCorner.Spawn(pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		// Corners sit up and left of the cell and in front at z −8; frames use z −1.
		go.transform.localPosition = new Vector3(pos.x - 8, pos.y + 10, -8);
		go.transform.localRotation = new Quaternion(0, 0, 0, 0);

		return go;
	}
	  
	private GameObject CreateNewFrameWithGridXY(int x, int y) {
		Vector3 pos = GridPos[x,y];
		GameObject go = poolSpriteFrame.Spawn(pos, Quaternion.identity);
		go.transform.parent = gameObject.transform;
		go.transform.localPosition = new Vector3(pos.x, pos.y, -1);
		go.transform.localRotation = new Quaternion(0, 0, 0, 0);
		
		// Registers the frame in its cell, which setFrameBackground relies on.
		gameLogic.GameGrid[x,y].Frame = go.GetComponent<SpriteBunFrame>();
		
		return go;
	}
	  
	private SpriteBun FindOneBunWithPosition(Vector2 pos) {
		if (null == myFrontCamera) {
			GameObject camGo = GameObject.Find("Camera-UIRoot3D-Front");
			if (null != camGo) {
				myFrontCamera = camGo.GetComponent<Camera>();
			}
		}
		
	    RaycastHit hit = new RaycastHit();
		// Casts from the game camera through the screen point, limited to that camera's culling
		// mask, and returns the SpriteBun on the first collider hit, or null.
		Ray ray = GameLevelController.Instance.GameCamera.ScreenPointToRay(pos);
		
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, GameLevelController.Instance.GameCamera.cullingMask)) {
			SpriteBun b = hit.transform.GetComponent<SpriteBun>();
			return b;
		}
		return null;
	}
	
	private void DisableGameObject(GameObject go) {
	    // Pool ForEach callback from ShowGameTable; null entries are skipped.
	    if (go == null) {
	        return;
	    }
	    SpriteBun s = go.GetComponent<SpriteBun>();
	    SpriteBunFrame f = go.GetComponent<SpriteBunFrame>();
	    if (null != s) {
	        s.Status = BunStatus.Empty;
	        s.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
	    }
	    if (null != f) {
	        f.SetEmpty();
	    }
		go.SetActive(false);
	}

	public void LauncherFirework() {
		StartCoroutine(RandomLauncher());
	}

	public IEnumerator RandomLauncher() {
		string[] fireWork = new string[] {
		    "FireworkBlue", 
		    "FireworkYellow", 
		    "FireworkPurple", 
		    "FireworkGreen", 
		    "FireworkRed", 
		    "FireworkOrange"
		};

		float delay;
		// Three fireworks: the first at once, each later one after 0 to 0.5 seconds (0.1 × a whole
		// number from 0 to 5), placed at row 9 of a random column below REAL_COLS_COUNT with a
		// random colour name.
		for (int i = 0; i < 3; ++i) {
			delay = 0.1f * UnityEngine.Random.Range(0, fireWork.Length);
			if (i == 0) {
				delay = 0;
			}
	        yield return new WaitForSeconds(delay);
	        BunLabelBarController.Instance.FireworksEffect(gameLogic.CellPos[UnityEngine.Random.Range(0, Const.REAL_COLS_COUNT), 9], fireWork[UnityEngine.Random.Range(0, fireWork.Length)]);
		}
	}
	 
	public GameObject GetParticleByBunType(SpriteBun bun) {
	    // Any type other than the six colours returns null, so callers must handle a missing
	    // effect.
	    switch (bun.Type.Set) {
        case BunType.Blue:
            return effectTypeBlue;
        case BunType.Green:
            return effectTypeGreen;
        case BunType.Orange:
            return effectTypeOrange;
        case BunType.Purple:
            return effectTypePurple;
	    case BunType.Red:
	        return effectTypeRed;
        case BunType.Yellow:
            return effectTypeYellow;
        default:
            return null;
	    }
	}

	public void CheckTable() {
        int x = LoadingController.runningBunCount;
        // While any bun moves, the board is marked dirty; the first frame with none moving runs
        // the fall check.
        if (x > 0) {
            isDirty = true;
        }
        if (x == 0 && isDirty) {
			Debug.Log("Check Fall");
            CheckTableBunFall(); 
        }
        // Read again because CheckTableBunFall can change runningBunCount.
        x = LoadingController.runningBunCount;
        // The left shift runs only once the fall check has started no new movement; otherwise
        // dirty stays set and it waits for the board to settle again.
        if (x == 0 && isDirty) {
			Debug.Log("Check Left");
            CheckTableBunLeft();
            isDirty = false;
        }
	}
}
