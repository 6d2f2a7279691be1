/*
 * Holds game-wide settings as static fields: grid sizes, animation timings, names of saved-data
 * files, and method-name strings for an Android plugin. Most fields are readonly. BUN_TAG_BASE,
 * CountBunColor, the timing floats and the two level-file names are plain statics that can be
 * reassigned at run time. GameLogic reads its grid limits and colour list from here.
 */
using System.Collections.Generic;

internal static class Const 
{
    public readonly static int MAX_FINGER_COUNT = 10;
    public readonly static int MAX_USERTIP_COUNT = 10;
    public readonly static int MAX_AUTO_TIPTIME = 5;


    public readonly static string FILE_LEADERBOARD_CLASSIC      = "LeaderBoardByClassic.leader";
    public readonly static string FILE_LEADERBOARD_TIMEATTACK   = "LeaderBoardByTimeAttack.leader";
    public readonly static string FILE_LEADERBOARD_NIGHTMARE    = "LeaderBoardByNightmare.leader";
    public readonly static string FILE_RECORD_CLASSIC           = "RecordByClassic.record";
    public readonly static string FILE_RECORD_TIMEATTACK        = "RecordByTimeAttack.record";
    public readonly static string FILE_RECORD_NIGHTMARE         = "RecordByNightmare.record";

    //AndroidPlugin Function call
    public readonly static string ANDROID_CALL_GOOGLE_PLUS_SIGN_IN          = "loginGooglePlus";
    public readonly static string ANDROID_CALL_GOOGLE_PLUS_SIGN_OUT         = "outGooglePlus";
    public readonly static string ANDROID_CALL_GOOGLE_PLUS_TotalHighScore   = "submitGooglePlusTotalHighScore";
    public readonly static string ANDROID_CALL_GOOGLE_PLUS_TotalScore       = "submitGooglePlusTotalScore";
    public readonly static string ANDROID_CALL_GOOGLE_PLUS_RANK             = "getGooglePlusRank";
    public readonly static string ANDROID_CALL_RATE                         = "openRate";

    public readonly static string FILE_ENCRYPT_PASSWD = "FILE_ENCRYPT_PASSWORD_PLACEHOLDER";

    public static int BUN_TAG_BASE = 100;

    public readonly static string FILE_LEVEL_DATA = "level062318100.data";
    /// <summary>
    /// MAX_ROWS_COUNT and MAX_COLS_COUNT size the 50 by 50 arrays in GameLogic. A board's columns
    /// and rows must stay within them, or indexing throws.
    /// </summary>
    public readonly static int MAX_ROWS_COUNT = 50;
    public readonly static int MAX_COLS_COUNT = 50;
    /// <summary>
    /// REAL_ROWS_COUNT and REAL_COLS_COUNT bound the hint search in GameLogic.TipsShow to columns 0
    /// to 9 and rows 0 to 9, counted from row 0 rather than from the current row.
    /// </summary>
    public readonly static int REAL_ROWS_COUNT = 10;
    public readonly static int REAL_COLS_COUNT = 10;
    /// <summary>
    /// GameLogic adds SCREEN_ROWS_COUNT to LoadingController.curRowIndex to get the exclusive top
    /// row of most of its scans.
    /// </summary>
    public readonly static int SCREEN_ROWS_COUNT = 20;
    public readonly static int SCREEN_COLS_COUNT = 10;
    public readonly static float SCREEN_GRID_WIDTH = 100f;
    /// <summary>
    /// Evaluates to 0.390625.
    /// </summary>
    public readonly static float SCREEN_SCALE = 0.5f * 0.78125f;
    

    //G1,G2,G3,G4,G5 * 1000
    public readonly static int ROCKET_SET_SCORE = 1000;     //杀手连击生成翅膀
    public readonly static int BUY_STEP_COUNT = 1;          //步数

    public static int CountBunColor = 5;                                //泡泡颜色
    public static float TimeByRemoveBun = 0.0f;
    public static float TimeByMoveToPosition = 0.1f;
    public static float TimeByMoveToScreen = 0.1f;
    public static float TimeByMoveToScreenPerRow = 0.1f;
    public static float TimeMoveToDelay = 0.1f;                         //游戏新泡泡生成延迟
    public static float TimePushMove = 1.0f;                            //道具生成后禁止点击时间 动画展示其功能
    public static float TimeShowTips = 3.0f;                            //闲时提示功能时间
    public static float TimeShowTipsOfDie = 1.2f;                       //死局出现后经过多久提示 再产生道具
    public static float TimeEffectDestroyDelay = 1f;                    //泡泡爆破时间
    public static float TimeHidden = 0.6f;                              //杀手爆破界面抖动时间 相关新水杨动画
    

    public static string FILE_LEVEL_STAR_DATA_NAME = "Level_Star_Data_UI_OK";
    public static string FILE_LEVEL_FIRST_COIN = "File_Level_First_Coin";

    /// <summary>
    /// InitTableBunTypes copies these six colours and drops one at random, so a new board uses five
    /// of them. The list is a shared mutable instance, so any change to it affects every later
    /// board.
    /// </summary>
    public static List<BunType> BunTypeList = new List<BunType>() { BunType.Blue, BunType.Green, BunType.Orange, BunType.Purple, BunType.Red, BunType.Yellow };
}   
