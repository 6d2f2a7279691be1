/*
 * In-level version of the coin shop: the three buy buttons, the two WeChat share buttons and the
 * ad wall button each call a named method on the current Android activity and move the coin panel
 * to the fixed position the close method uses. Start asks the activity whether the ad wall should
 * be offered, and setShowWallPoints turns the download button on or off from the string answer.
 * GetIntegral credits parsed coins, refreshes both labels, then charges 8 coins to retry the level
 * or closes the panel when that charge fails.
 */
using UnityEngine;

/// <summary>
/// 用于关卡中购买金币
/// </summary>
public class BuyCoinDialogGame : MonoBehaviour
{
    //购买金币面板
    public GameObject panelBuyCoin;
    public GameObject panelBuyItem;
    public GameObject panelBuyBomb;

    public UILabel TotalCoin;
    public UILabel TotalCoinBar;



    public GameObject downAppButton;




    /// <summary>
    /// Java method names for the in-level purchase options, distinct from the names the shop screen
    /// uses.
    /// </summary>
    private string INTEGRAL1 = "payModeGame1";
    private string INTEGRAL2 = "payModeGame2";
    private string INTEGRAL3 = "payModeGame3";

    GameDbo dbo = new GameDbo();


    // Use this for initialization
    void Start()
    {
        // Only sends the query; downAppButton keeps its scene state until setShowWallPoints is
        // invoked with the answer.
        isShowWallPoints();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void BuyCoins1()
    {

        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
        getIntegral(INTEGRAL1);
    }
    public void BuyCoins2()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
        getIntegral(INTEGRAL2);
    }
    public void BuyCoins3()
    {
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
        // Only the third option also moves the bomb panel away, to the same fixed position.
        panelBuyBomb.transform.localPosition = new Vector3(0, 2500, 831);
        getIntegral(INTEGRAL3);
    }

    public void getIntegral(string name)
    {
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call(name, string.Empty);
    }

    //微信分享
    public void getshareWeChat()
    {
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call("shareWeChat", string.Empty);
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
    }
    //微信朋友圈分享
    public void getshareFriendsCircle()
    {
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call("shareFriendsCircle", string.Empty);
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
    }

    //显示有米广告墙
    public void showWallPoints()
    {
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call("showWallPoints", string.Empty);
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
    }

    public void GetIntegral(string integral)
    {
        // Coins are added first, so the 8-coin charge below can be met by the coins just bought;
        // int.Parse throws on non-numeric input before anything changes.
        dbo.AddCoin(int.Parse(integral));

        TotalCoin.text = dbo.CoinNum().ToString();
        TotalCoinBar.text = dbo.CoinNum().ToString();
        // Branches on whether ConsumeCoin(8) reports success: on success the level is retried
        // through the GameLevelController singleton, otherwise the coin panel is just closed.
        if (dbo.ConsumeCoin(8))
        {
            GameLevelController.Instance.ReTryGame();
        }
        else
        {
            BuyCoinClose();
        }
    }

    /// <summary>
    /// 关闭金币商店界面
    /// </summary>
    public void BuyCoinClose()
    {
        
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);

    }
    /// <summary>
    /// 关闭炸弹购买面板
    /// </summary>
    public void BuyCoinClose2()
    {
        // Closing the bomb panel marks the game as failed, unlike BuyCoinClose, which leaves
        // playStatus alone.
        LoadingController.gameStatus.playStatus = PlayStatus.Failed;

        panelBuyBomb.transform.localPosition = new Vector3(0, 2500, 831);
    }
    public void OnBuyCoin()
    {

        LoadingController.gameStatus.playStatus = PlayStatus.Pause;
    }

    //判断是否需要隐藏有米墙
    public void isShowWallPoints()
    {
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call("isShowWallPoints", string.Empty);
    }

    public void setShowWallPoints(string isShowWallPoints)
    {
        // Exact, case-sensitive match: any answer other than "true" hides the button, and a null
        // argument throws.
        if (isShowWallPoints.Equals("true"))
        {
            downAppButton.SetActive(true);
        }
        else
        {
            downAppButton.SetActive(false);
        }
    }
}
