/*
 * Drives the four tool slots of the bottom shop bar, numbered 1 to 4 for bomb, thunder, balloon
 * and bulldozer. Start gives every slot its locked look: the lock sprite, with both the Add and
 * BuyCoin objects hidden. Each frame, Update works out how many slots are open from the current
 * level. It then lets cornerButtonInit unlock slots and choose between Add and BuyCoin by coin
 * balance, and writes each tool's stored count into its label.
 */
using UnityEngine;

public class BottomShopLogic : MonoBehaviour {
	public UILabel ItemPrice1;
	public UILabel ItemPrice2;
	public UILabel ItemPrice3;
	public UILabel ItemPrice4;
		
	public UISlicedSprite Lock1;
	public UISlicedSprite Lock2;
	public UISlicedSprite Lock3;
	public UISlicedSprite Lock4;	
	public GameObject Add1;
	public GameObject Add2;
	public GameObject Add3;
	public GameObject Add4;
	public GameObject BuyCoin1;
	public GameObject BuyCoin2;
	public GameObject BuyCoin3;
	public GameObject BuyCoin4;
	
	private int currentLevel = 0;
	
	private GameDbo dbo = new GameDbo();

	void Start ()
    {
		Lock1.spriteName="lock";
		Lock2.spriteName="lock";
		Lock3.spriteName="lock";
		Lock4.spriteName="lock";
		BuyCoin1.SetActive(false);
		BuyCoin2.SetActive(false);
		BuyCoin3.SetActive(false);
		BuyCoin4.SetActive(false);
		// The component's gameObject is Add1 itself, so this hides Add1, and each Add object must
		// carry a UIButtonPlayAnimation.
		Add1.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add2.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add3.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
		Add4.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(false);
	}
	
	
	void Update()
	{
		// Offset by one so the first slot is open at level 0: a gameStatus.currentLevel of 2 gives
		// 3, which unlocks slots 1 to 3.
		currentLevel = LoadingController.gameStatus.currentLevel+1;
		cornerButtonInit();
		ItemPrice1.text=""+ dbo.GetToolNumByName(GameDbo.KEY_TOOL_BOMB);
		ItemPrice2.text=""+ dbo.GetToolNumByName(GameDbo.KEY_TOOL_THUNDER);
		ItemPrice3.text=""+ dbo.GetToolNumByName(GameDbo.KEY_TOOL_BALLOON);
		ItemPrice4.text=""+ dbo.GetToolNumByName(GameDbo.KEY_TOOL_BULLDOZER);
	}

	public void cornerButtonInit()
	{
		// Slot n opens once currentLevel exceeds n-1. Nothing here locks a slot again, so locked
		// slots keep the state Start gave them.
		if(currentLevel>0){
			Lock1.spriteName = "shop_add";
			// This is checked again every frame, so Add and BuyCoin swap as soon as the coin
			// balance crosses the bomb price.
			if(dbo.CoinNum()<GameDbo.PRICE_TOOL_BOMB){
				Add1.SetActive(false);
				BuyCoin1.SetActive(true);
			}
			else if(dbo.CoinNum()>=GameDbo.PRICE_TOOL_BOMB) {
				Add1.SetActive(true);
				Add1.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
				BuyCoin1.SetActive(false);
			}			
		}
		
		if(currentLevel>1){
			Lock2.spriteName = "shop_add";
			if(dbo.CoinNum()<GameDbo.PRICE_TOOL_THUNDER){
				Add2.SetActive(false);
				BuyCoin2.SetActive(true);
			}
			else if(dbo.CoinNum()>=GameDbo.PRICE_TOOL_THUNDER) {
				Add2.SetActive(true);
				Add2.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
				BuyCoin2.SetActive(false);
			}		
		}
		
		if(currentLevel>2){
			Lock3.spriteName = "shop_add";
			if(dbo.CoinNum()<GameDbo.PRICE_TOOL_BALLOON){
				Add3.SetActive(false);
				BuyCoin3.SetActive(true);
			}
			else if(dbo.CoinNum()>=GameDbo.PRICE_TOOL_BALLOON) {
				Add3.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
				Add3.SetActive(true);
				BuyCoin3.SetActive(false);
			}		
		}

		if(currentLevel>3){
			Lock4.spriteName = "shop_add";
			if(dbo.CoinNum()<GameDbo.PRICE_TOOL_BULLDOZER){
				Add4.SetActive(false);
				BuyCoin4.SetActive(true);
			}
			else if(dbo.CoinNum()>=GameDbo.PRICE_TOOL_BULLDOZER) {
				Add4.GetComponent<UIButtonPlayAnimation>().transform.gameObject.SetActive(true);
				Add4.SetActive(true);
				BuyCoin4.SetActive(false);
			}		
		}
	
	}
}
