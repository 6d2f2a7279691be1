/*
 * RegisterAll maps each scene name to a builder method, and Engine.Load runs that builder with its
 * building flag set, so no Awake or OnEnable fires while objects are made, components added or
 * parents set. Once the builder returns, Load activates each active root object in the order it
 * was made, its components before its children. That makes creation order the order of Awake and
 * OnEnable and, in later frames, of Start and Update. The builders wire the game classes' fields
 * by direct assignment and give objects the names that GameObject.Find and GamePlayer.Show use.
 */
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Builds the game's three scenes with the real classes, as Unity would load them from the
	/// scene files that this project does not have. Each object gets just what the code looks up
	/// by field, Find, FindChild or GetComponent; prefabs are inactive templates and art is blank.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Each camera's cullingMask is 1 &lt;&lt; its layer (256 for GameLayer, 512 for UiLayer),
		/// and Physics.Raycast keeps only objects whose layer bit is set in its mask.
		/// </summary>
		public const int GameLayer = 8;
		public const int UiLayer = 9;

		/// <summary>
		/// A name with no builder makes Engine.Load log an error and return before unloading, so
		/// the current scene stays; GamePlayer loads "Loading" by name right after this call.
		/// </summary>
		public static void RegisterAll()
		{
			EngineHost.RegisterScene("Loading", BuildLoading);
			EngineHost.RegisterScene("LevelMain", BuildLevelMain);
			EngineHost.RegisterScene("EasyClixClassic", BuildClassic);
		}

		/// <summary>
		/// The new object starts at the origin, so setting its parent keeps it there in world
		/// space; while a scene builds, adding a component to it wakes nothing until Load activates
		/// the roots.
		/// </summary>
		static GameObject Make(string name, Transform parent = null, int layer = 0)
		{
			GameObject go = new GameObject(name);
			go.layer = layer;
			if (parent != null) {
				go.transform.parent = parent;
			}
			return go;
		}

		/// <summary>
		/// Made active, then deactivated: Load activates only active roots and GameObject.Find
		/// returns only active objects, so the template is neither woken nor found; a clone copies
		/// its inactive flag and sleeps until something calls SetActive(true).
		/// </summary>
		static GameObject Prefab(string name, int layer = 0)
		{
			GameObject go = Make(name, null, layer);
			go.SetActive(false);
			return go;
		}

		static UILabel Label(string name, Transform parent, string text = "")
		{
			UILabel label = Make(name, parent, UiLayer).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		static UILabel FadingLabel(string name, Transform parent)
		{
			UILabel label = Label(name, parent);
			label.gameObject.AddComponent<LabelLogic>();
			return label;
		}

		/// <summary>
		/// An Animation only records the last clip asked for; Show lists the panel once that is
		/// set, e.g. "panel Panel-PopupMenu: ShowMenu" after its button is clicked.
		/// </summary>
		static Animation Panel(string name, Transform parent = null)
		{
			return Make(name, parent, UiLayer).AddComponent<Animation>();
		}

		/// <summary>
		/// The button's OnClick, reached by the player's "send NAME OnClick", activates the target
		/// panel if it is hidden and plays clipName on it; Show lists each enabled, active one
		/// under "buttons:".
		/// </summary>
		static GameObject Button(string name, Transform parent, Animation target, string clip)
		{
			GameObject go = Make(name, parent, UiLayer);
			UIButtonPlayAnimation play = go.AddComponent<UIButtonPlayAnimation>();
			play.target = target;
			play.clipName = clip;
			return go;
		}

		static void BuildLoading()
		{
			Make("LoadingController").AddComponent<LoadingController>();
		}

		static void BuildLevelMain()
		{
			Make("Camera-NGUI3D", null, UiLayer).AddComponent<Camera>().cullingMask = 1 << UiLayer;

			GameObject menu = Make("MainMenu");
			menu.AddComponent<AudioSource>();
			MainMenuController controller = menu.AddComponent<MainMenuController>();
			// The More button is a child of the menu, so it is active and found only while
			// MainMenu is.
			controller.moreButton = Make("Button-More", menu.transform, UiLayer);

			Animation daily = Panel("Panel-CoinDailyTip");
			Label("CoinNumber", daily.transform);
			daily.gameObject.AddComponent<DialogDailyRewardScript>();

			Make("Checkbox-Music", null, UiLayer).AddComponent<UICheckbox>();
			Make("Checkbox-Sound", null, UiLayer).AddComponent<UICheckbox>();

			GameObject board = Make("Panel-Leaderboard", null, UiLayer);
			Label("Label-SubTitle", board.transform);
			// Each tab carries its sliced sprite on the same object as its UIButton, so
			// UIButton.UpdateColor, which checks the target object before its children, colours
			// that sprite.
			foreach (string tab in new string[] { "Classic", "TimeAttack", "Nightmare" }) {
				GameObject button = Make("Button-Leaderboard-" + tab, board.transform, UiLayer);
				button.AddComponent<UISlicedSprite>();
				button.AddComponent<UIButton>();
			}
			// An inactive record row whose four labels are its children; a clone copies the whole
			// tree, so each copy gets its own labels of the same names.
			GameObject row = Prefab("Item-Record", UiLayer);
			foreach (string name in new string[] { "Label-Item-No", "Label-Item-Name", "Label-Item-ScoreLevel", "Label-Item-Date" }) {
				Label(name, row.transform);
			}
			row.AddComponent<RecordItemController>();
			PanelLeaderboardController leaderboard = board.AddComponent<PanelLeaderboardController>();
			leaderboard.recordListRoot = Make("Grid-Records", board.transform, UiLayer);
			leaderboard.prefabByItem = row;

			Animation coinPanel = Panel("Panel-BuyCoin");
			BuyCoinDialog shop = Make("BuyCoinDialog", null, UiLayer).AddComponent<BuyCoinDialog>();
			shop.panelBuyCoin = coinPanel.gameObject;
			shop.panelBuyItem = Panel("Panel-BuyItem").gameObject;
			shop.TotalCoin = Label("Label-TotalCoin", coinPanel.transform);
			shop.TotalCoinBar = Label("Label-TotalCoinBar", menu.transform);
		}

		static void BuildClassic()
		{
			// PreLoadSetting comes first, so the panels it hides are hidden before their own Awake.
			Make("PreLoadSetting").AddComponent<PreLoadSetting>();

			// The game camera sits at the world origin, so WorldToScreenPoint adds (320, 480): a
			// tile at world (-100, 50) gives screen (220, 530), the point GamePlayer.Tap clicks.
			Camera gameCamera = Make("Camera-Game-3D", null, GameLayer).AddComponent<Camera>();
			gameCamera.cullingMask = 1 << GameLayer;
			Camera uiCamera = Make("Camera-UIRoot3D-Front", null, UiLayer).AddComponent<Camera>();
			uiCamera.cullingMask = 1 << UiLayer;

			Animation target = Panel("Panel-Target");
			UILabel targetLevel = Label("Label-TargetLevel", target.transform);
			UILabel targetScore = Label("Label-TargetScore", target.transform);

			Animation gameOver = Panel("Panel-GameOver");
			Make("Group-NormalGameOver", gameOver.transform, UiLayer);
			gameOver.gameObject.AddComponent<DialogGameOverController>();
			Animation popupMenu = Panel("Panel-PopupMenu");
			Animation stageClear = Panel("Panel-StageClear");
			Animation buyCoins = Panel("Panel_BuyCoins");
			Animation buyItem = Panel("Panel-BuyItem");
			Animation buyBomb = Panel("Panel-BuyBomb");

			// Root-level buttons for the popup menu, the game-over panel and the coin panel; a
			// click activates its panel if it is hidden.
			Button("Button_ShowMenu", null, popupMenu, "ShowMenu");
			Button("Button-GameOver_Show", null, gameOver, "ShowGameOver");
			Button("Button_AddCoin", null, buyCoins, "ShowBuyCoins");

			GameObject shade = Make("Sprite-Shade", null, UiLayer);
			// GameLevel is made before the board and UserData, so its Awake, OnEnable, Start and
			// Update run before theirs.
			GameLevelController level = Make("GameLevel").AddComponent<GameLevelController>();
			level.gameCamera2D = gameCamera;
			level.stepAni = target;
			level.panelStageClear = stageClear.gameObject;
			level.panelGameMenu = popupMenu.gameObject;
			level.panelGameOver = gameOver.gameObject;
			level.panelBuyCoins = buyCoins.gameObject;
			level.shadeBackGround = shade.AddComponent<UISprite>();
			level.targetLevel = targetLevel;
			level.targetScore = targetScore;

			BuildBoard();

			GameObject userData = Make("UserData", null, UiLayer);
			UserDataController data = userData.AddComponent<UserDataController>();
			data.userCurrentLevel = FadingLabel("Label-Level", userData.transform);
			data.userTotalScore = FadingLabel("Label-Score", userData.transform);
			data.userTargetValue = FadingLabel("Label-Target", userData.transform);
			data.userHighScore = FadingLabel("Label-HighScore", userData.transform);
			data.userCurrentStar = FadingLabel("Label-Star", userData.transform);
			data.userCurrentPop = FadingLabel("Label-Pop", userData.transform);
			data.userCurrentCoin = FadingLabel("Label-Coin", userData.transform);
			data.StarTitle = FadingLabel("Label-StarTitle", userData.transform);
			data.PointTitle = FadingLabel("Label-PointTitle", userData.transform);
			data.GoodLabel = FadingLabel("Label-Good", userData.transform);
			// These five start fully transparent; Show adds "(alpha 0.00)" after each of them
			// while it stays below 1.
			foreach (UIWidget hidden in new UIWidget[] { data.userCurrentStar, data.userCurrentPop, data.StarTitle, data.PointTitle, data.GoodLabel }) {
				hidden.alpha = 0f;
			}

			GameObject anchor = Make("Anchor", null, UiLayer);
			anchor.AddComponent<UIAnchor>().uiCamera = uiCamera;
			GameObject bar = Make("BunLabelBar", anchor.transform, UiLayer);
			BunLabelBarController labels = bar.AddComponent<BunLabelBarController>();
			labels.labelFontWithScore = Prefab("Label-ScoreFly", UiLayer);
			labels.labelFontWithScore.AddComponent<UILabel>();
			labels.TargetObject = data.userTotalScore.gameObject;
			GameObject cheer = Make("Sprite-CheerTip", bar.transform, UiLayer);
			labels.CheerTip = cheer.AddComponent<UISprite>();
			// CheerTarget is an empty sibling of the cheer tip under BunLabelBar, made only to be
			// PassLabelLogic's finalTarget.
			cheer.AddComponent<PassLabelLogic>().finalTarget = Make("CheerTarget", bar.transform, UiLayer);

			Make("TouchInput").AddComponent<ObjectOnMouseDownByTouchs>();

			BuildShop(buyItem, buyCoins, buyBomb);
		}

		static void BuildBoard()
		{
			GameObject table = Make("BunTable", null, GameLayer);
			table.AddComponent<AudioSource>();
			BunTableController board = table.AddComponent<BunTableController>();

			// GamePlayer.TileLetter reads the tk2dSprite of each tile, so this template carries
			// one beside SpriteBun.
			board.bunPrefab = Prefab("Bun", GameLayer);
			board.bunPrefab.AddComponent<tk2dSprite>();
			board.bunPrefab.AddComponent<SpriteBun>();
			board.bunFramePrefab = Prefab("BunFrame", GameLayer);
			board.bunFramePrefab.AddComponent<tk2dSprite>();
			board.bunFramePrefab.AddComponent<SpriteBunFrame>();
			board.bunCorner = Prefab("BunCorner", GameLayer);
			board.bunCorner.AddComponent<tk2dSprite>();
			board.bunCorner.AddComponent<MeshRenderer>();
			board.Sparks = Make("Sparks", table.transform, GameLayer);

			// Six colour effect templates, named after BunType's colours, then four more; each is
			// blank and inactive.
			board.effectTypeBlue = Prefab("Effect-Blue", GameLayer);
			board.effectTypeGreen = Prefab("Effect-Green", GameLayer);
			board.effectTypeOrange = Prefab("Effect-Orange", GameLayer);
			board.effectTypePurple = Prefab("Effect-Purple", GameLayer);
			board.effectTypeRed = Prefab("Effect-Red", GameLayer);
			board.effectTypeYellow = Prefab("Effect-Yellow", GameLayer);
			board.effectType = Prefab("Effect", GameLayer);
			board.effectStageClear = Prefab("Effect-StageClear", GameLayer);
			board.effectFlame = Prefab("Effect-Flame", GameLayer);
			board.effectExplode = Prefab("Effect-Explode", GameLayer);
		}

		static void BuildShop(Animation buyItem, Animation buyCoins, Animation buyBomb)
		{
			GameObject bottom = Make("BottomShop", null, UiLayer);
			BottomShopLogic shop = bottom.AddComponent<BottomShopLogic>();
			shop.ItemPrice1 = Label("Label-ItemCount1", bottom.transform);
			shop.ItemPrice2 = Label("Label-ItemCount2", bottom.transform);
			shop.ItemPrice3 = Label("Label-ItemCount3", bottom.transform);
			shop.ItemPrice4 = Label("Label-ItemCount4", bottom.transform);
			shop.Lock1 = Make("Sprite-Lock1", bottom.transform, UiLayer).AddComponent<UISlicedSprite>();
			shop.Lock2 = Make("Sprite-Lock2", bottom.transform, UiLayer).AddComponent<UISlicedSprite>();
			shop.Lock3 = Make("Sprite-Lock3", bottom.transform, UiLayer).AddComponent<UISlicedSprite>();
			shop.Lock4 = Make("Sprite-Lock4", bottom.transform, UiLayer).AddComponent<UISlicedSprite>();
			// All four Add buttons open the same Panel-BuyItem with ShowBuyItem, and all four
			// BuyCoin buttons the same coin panel with ShowBuyCoins.
			shop.Add1 = Button("Button_Add1", bottom.transform, buyItem, "ShowBuyItem");
			shop.Add2 = Button("Button_Add2", bottom.transform, buyItem, "ShowBuyItem");
			shop.Add3 = Button("Button_Add3", bottom.transform, buyItem, "ShowBuyItem");
			shop.Add4 = Button("Button_Add4", bottom.transform, buyItem, "ShowBuyItem");
			shop.BuyCoin1 = Button("Button_BuyCoin1", bottom.transform, buyCoins, "ShowBuyCoins");
			shop.BuyCoin2 = Button("Button_BuyCoin2", bottom.transform, buyCoins, "ShowBuyCoins");
			shop.BuyCoin3 = Button("Button_BuyCoin3", bottom.transform, buyCoins, "ShowBuyCoins");
			shop.BuyCoin4 = Button("Button_BuyCoin4", bottom.transform, buyCoins, "ShowBuyCoins");

			// BuyItemDialog sits on the panel object itself, so it is woken only while that panel
			// is active: if the panel is hidden at load, the first click that activates it wakes
			// it.
			BuyItemDialog dialog = buyItem.gameObject.AddComponent<BuyItemDialog>();
			dialog.TotalCoin = Label("Label-TotalCoin", buyItem.transform);
			dialog.Price = Label("Label-Price", buyItem.transform);
			dialog.Item = Make("Sprite-Item", buyItem.transform, UiLayer).AddComponent<UISlicedSprite>();

			BuyCoinDialogGame coins = Make("BuyCoinDialogGame", null, UiLayer).AddComponent<BuyCoinDialogGame>();
			coins.panelBuyCoin = buyCoins.gameObject;
			coins.panelBuyItem = buyItem.gameObject;
			coins.panelBuyBomb = buyBomb.gameObject;
			coins.TotalCoin = Label("Label-ShopCoin", buyCoins.transform);
			coins.TotalCoinBar = Label("Label-CoinBar", bottom.transform);
			// A child of the coin panel, so it is found and gets messages only while that panel is
			// active.
			coins.downAppButton = Make("Button-DownApp", buyCoins.transform, UiLayer);
		}
	}
}
