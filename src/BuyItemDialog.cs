/*
 * Tool-purchase dialog: OnBuyItemOpen records which add button opened it and shows that tool's
 * price and sprite, and BuyItem later dispatches on the same recorded button name to one of four
 * purchase methods. Each purchase method checks the coin balance against the tool's price before
 * asking the database to add one tool. The coin label is refreshed from the database every frame.
 */
using UnityEngine;

/// <summary>
/// 用于商店购买积分
/// </summary>
public class BuyItemDialog : MonoBehaviour
{
    public UILabel TotalCoin;

    public UILabel Price;

    public UISlicedSprite Item;

    GameDbo dbo = new GameDbo();

    private string ItemName1 = "bomb_move";

    /// <summary>
    /// Set by OnBuyItemOpen and kept until the next open, so BuyItem acts on the button that last
    /// opened the dialog and does nothing before any open.
    /// </summary>
    private GameObject caller;

    private int currentLevel;

    void Start()
    {
        currentLevel = LoadingController.gameStatus.currentLevel + 1;
    }

    // Update is called once per frame
    void Update()
    {

        // Polled each frame, so balance changes made elsewhere show up without explicit refresh
        // calls.
        TotalCoin.text = string.Empty + dbo.CoinNum();
    }

    public void OnBuyItemOpen(GameObject go)
    {
        Debug.Log(go.name);
        caller = go;
        if (caller != null)
        {


            // Names are compared exactly; a button with any other name leaves the previous price
            // and sprite on screen.
            if (caller.name.Equals("Button_Add1"))
            {
                Price.text = string.Empty + GameDbo.PRICE_TOOL_BOMB;
                Item.spriteName = "bomb_move";
            }
            if (caller.name.Equals("Button_Add2"))
            {
                Price.text = string.Empty + GameDbo.PRICE_TOOL_THUNDER;
                Item.spriteName = "cross_move";
            }
            if (caller.name.Equals("Button_Add3"))
            {
                Price.text = string.Empty + GameDbo.PRICE_TOOL_BALLOON;
                Item.spriteName = "colour_red";
            }
            if (caller.name.Equals("Button_Add4"))
            {
                Price.text = string.Empty + GameDbo.PRICE_TOOL_BULLDOZER;
                Item.spriteName = "push_move";
            }
        }


    }

    public void BuyItem()
    {
        if (caller != null)
        {
            if (caller.name.Equals("Button_Add1"))
            {
                ShopItemAdd1();
            }
            if (caller.name.Equals("Button_Add2"))
            {
                ShopItemAdd2();
            }
            if (caller.name.Equals("Button_Add3"))
            {
                ShopItemAdd3();
            }
            if (caller.name.Equals("Button_Add4"))
            {
                ShopItemAdd4();
            }
        }
    }

    public void ShopItemAdd1()
    {
        // Only checks that the balance covers the price; the amount deducted, if any, is left to
        // BuyTool.
        if (dbo.CoinNum() >= GameDbo.PRICE_TOOL_BOMB)
        {
            dbo.BuyTool(GameDbo.KEY_TOOL_BOMB, 1);
        }
    }

    public void ShopItemAdd2()
    {
        if (dbo.CoinNum() >= GameDbo.PRICE_TOOL_THUNDER)
        {
            dbo.BuyTool(GameDbo.KEY_TOOL_THUNDER, 1);
        }
    }

    public void ShopItemAdd3()
    {
        if (dbo.CoinNum() >= GameDbo.PRICE_TOOL_BALLOON)
        {
            dbo.BuyTool(GameDbo.KEY_TOOL_BALLOON, 1);
        }
    }

    public void ShopItemAdd4()
    {
        if (dbo.CoinNum() >= GameDbo.PRICE_TOOL_BULLDOZER)
        {
            dbo.BuyTool(GameDbo.KEY_TOOL_BULLDOZER, 1);
        }
    }

    public void MsgGotoShop(GameObject go)
    {
        Debug.Log(">>" + go.name);
    }

}
