/*
 * Coin-shop panel logic: each of the three buy buttons sets play back to Play, moves the coin
 * panel to the same fixed position the close method uses, and asks the current Android activity to
 * run a named Java method. Coins are credited separately through GetIntegral, which parses the
 * amount and refreshes both coin labels from the database. Pausing and resuming go through the
 * shared LoadingController.gameStatus, which OnBuyCoin and the close path set.
 */
using UnityEngine;

/// <summary>
/// 用于商店购买金币
/// </summary>
public class BuyCoinDialog : MonoBehaviour
{
    //购买金币面板
    public GameObject panelBuyCoin;
    public GameObject panelBuyItem;

    public UILabel TotalCoin;
    public UILabel TotalCoinBar;
    /// <summary>
    /// Names of Java methods invoked on the current Android activity, one per purchase option.
    /// </summary>
    private string INTEGRAL1 = "payMode1";
    private string INTEGRAL2 = "payMode2";
    private string INTEGRAL3 = "payMode3";

    GameDbo dbo = new GameDbo();


    // Use this for initialization
    void Start()
    {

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
        getIntegral(INTEGRAL3);
    }

    public void getIntegral(string name)
    {
        // The call passes an empty string and returns nothing to this method, so no purchase
        // result is available here.
        AndroidJavaClass className = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ActivityObj = className.GetStatic<AndroidJavaObject>("currentActivity");
        ActivityObj.Call(name, string.Empty);
    }


    public void GetIntegral(string integral)
    {

        // int.Parse throws on a non-numeric amount, before any coins are added or labels changed.
        dbo.AddCoin(int.Parse(integral));
        TotalCoin.text = dbo.CoinNum().ToString();
        TotalCoinBar.text = dbo.CoinNum().ToString();
    }

    /// <summary>
    /// 关闭金币商店界面
    /// </summary>
    public void BuyCoinClose()
    {
        
        panelBuyCoin.transform.localPosition = new Vector3(0, 2500, 831);
        LoadingController.gameStatus.playStatus = PlayStatus.Play;
    }

    public void OnBuyCoin()
    {

        LoadingController.gameStatus.playStatus = PlayStatus.Pause;
    }
}
