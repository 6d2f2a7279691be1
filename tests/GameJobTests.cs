/*
 * End-to-end tests that start the app afresh through the Board helpers and drive it only with
 * GamePlayer commands ("wait", "tap", "send", "key", "show") or direct calls on scene components.
 * They then check labels, PlayerPrefs, coins read back through GameDbo, LoadingController's play
 * status and the "[activity]" lines captured by Fresh.Activity. Boards are set up with
 * PaintNoGroups plus a few Paint calls, so each test knows exactly which groups exist. Polling
 * with Until replaces fixed waits wherever the game decides the timing. Several tests write
 * LoadingController statics directly, which only works because Fresh resets them and tests run one
 * at a time.
 */
using System;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Board;

namespace Tests
{
	/// <summary>
	/// One test a job, through the player's scenes, driven by taps, keys and messages.
	/// </summary>
	public class GameJobTests
	{
		static string Text(string label)
		{
			return GameObject.Find(label).GetComponent<UILabel>().text;
		}

		/// <summary>
		/// Counts tiles that TileLetter prints in lower case, which these tests treat as marked by
		/// a tap or the hint; a tapped group of three gives 3.
		/// </summary>
		static int Selected()
		{
			int n = 0;
			for (int x = 0; x < 10; x++) {
				for (int y = 0; y < 10; y++) {
					n += char.IsLower(GamePlayer.TileLetter(x, y)) ? 1 : 0;
				}
			}
			return n;
		}

		/// <summary>Rows 0 and 1 red, the rest of the board without a group: a group of 20.</summary>
		static void PaintTheLastGroup()
		{
			// Clears every other group first, so the two red rows form the only group: 10 columns
			// by 2 rows, 20 tiles.
			PaintNoGroups();
			for (int x = 0; x < 10; x++) {
				Paint(x, 0, BunType.Red);
				Paint(x, 1, BunType.Red);
			}
		}

		/// <summary>Pops a group of 20, worth 2000 points, that leaves no group: the sweep starts.</summary>
		static void PopTheLastGroupOfLevelOne(GamePlayer p)
		{
			PaintTheLastGroup();
			// The first tap only selects the group; the second tap, after the 0.2 s gap these
			// tests always leave, pops it for 5 × 20 × 20 = 2000 points, above level one's target
			// of 1000.
			p.Execute("tap 0 0");
			p.Execute("wait 0.2");
			p.Execute("tap 0 0");
			Until(p, () => LoadingController.gameStatus.playStatus == PlayStatus.Next);
		}

		static GamePlayer GameOver()
		{
			GamePlayer p = Game();
			PaintNoGroups();
			// A board with no group leaves no move, so waiting (up to Until's default 10 s) must
			// end in the game-over panel.
			Until(p, () => GameObject.Find("Panel-GameOver") != null);
			return p;
		}

		[Fact]
		public void LoadingLoadsTheMainMenu()
		{
			GamePlayer p = Fresh.Player();
			// The player starts in the Loading scene, and a single 0.1 s wait is enough to reach
			// the main menu.
			Assert.Equal("Loading", EngineHost.SceneName);
			p.Execute("wait 0.1");
			Assert.StartsWith("scene LevelMain", p.Execute("show"));
		}

		[Fact]
		public void MainMenuAsksForTheAdWallAndFollowsSavedSound()
		{
			string data = Fresh.DataPath();
			string calls = Fresh.Activity(() => Menu(data));
			Assert.Contains("[activity] isShowWall(\"\")", calls);
			Assert.False(GameObject.Find("Checkbox-Music").GetComponent<UICheckbox>().isChecked);
			Assert.False(GameObject.Find("Checkbox-Sound").GetComponent<UICheckbox>().isChecked);

			// Menu(data) reruns on the same data folder, so the prefs set here are what the new
			// menu reads for both checkboxes.
			PlayerPrefs.SetInt("isMuted", 1);
			PlayerPrefs.SetInt("isMutedBg", 0);
			Menu(data);
			Assert.True(GameObject.Find("Checkbox-Music").GetComponent<UICheckbox>().isChecked);
			Assert.True(GameObject.Find("Checkbox-Sound").GetComponent<UICheckbox>().isChecked);
		}

		[Fact]
		public void DailyRewardShowsTheCoinsPaidADayLater()
		{
			string data = Fresh.DataPath();
			Menu(data);
			// On a fresh folder no daily reward is paid: the label stays empty and the stored coin
			// count is the starting 10.
			Assert.Equal("", Text("CoinNumber"));
			Assert.Equal(10, new GameDbo().CoinNum());

			// A last day 25 hours back is more than a day old, so the next start pays 10 coins (10
			// → 20) and plays the tip dialog.
			PlayerPrefs.SetString("last_day", string.Empty + DateTime.Now.AddHours(-25));
			Menu(data);
			Assert.Equal("10", Text("CoinNumber"));
			Assert.Equal("ShowDialogs", GameObject.Find("Panel-CoinDailyTip").GetComponent<Animation>().lastPlayed);
			Assert.Equal(20, new GameDbo().CoinNum());

			// A start right after the reward finds today's date saved, so it pays nothing and
			// plays no animation.
			Menu(data);
			Assert.Equal("", Text("CoinNumber"));
			Assert.Null(GameObject.Find("Panel-CoinDailyTip").GetComponent<Animation>().lastPlayed);
		}

		[Fact]
		public void SoundSwitchesAreSavedAndObeyedByTheGame()
		{
			GamePlayer p = Menu();
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 0.1");
			Assert.True(GameObject.Find("BunTable").GetComponent<AudioSource>().isPlaying);
			p.Execute("send GameLevel BackToMainFromGame");
			p.Execute("send MainMenu OnMuteActivateMusic true");
			p.Execute("send MainMenu OnMuteActivateSound true");
			Assert.False(GameObject.Find("MainMenu").GetComponent<AudioSource>().isPlaying);
			Assert.Equal(1, PlayerPrefs.GetInt("isMuted"));
			Assert.Equal(0, PlayerPrefs.GetInt("isMutedBg"));
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 0.1");
			AudioSource board = GameObject.Find("BunTable").GetComponent<AudioSource>();
			Assert.False(board.isPlaying);
			// With sound muted the board still plays one-shots, but at volume 0; unmuted they play
			// at 1.
			Assert.Equal(0f, board.lastOneShotVolume);

			p.Execute("send GameLevel BackToMainFromGame");
			p.Execute("send MainMenu OnMuteActivateMusic false");
			p.Execute("send MainMenu OnMuteActivateSound false");
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 0.1");
			board = GameObject.Find("BunTable").GetComponent<AudioSource>();
			Assert.True(board.isPlaying);
			Assert.Equal(1f, board.lastOneShotVolume);
		}

		[Fact]
		public void HostServicesReachTheActivity()
		{
			GamePlayer p = Menu();
			string menu = Fresh.Activity(() => {
				// Each message maps to one host call in the same order, and Escape at the menu
				// adds showExitAD last.
				foreach (string call in new string[] { "MsgGotoFeedback", "OnOpenGPlus", "OnOpenGPlusRank", "OnOpenRate", "showBanner", "showWallAD" }) {
					p.Execute("send MainMenu " + call);
				}
				p.Execute("key Escape");
				p.Execute("send MainMenu setShowWall false");
			});
			Assert.Equal(new string[] { "GetFeedBack", "loginGooglePlus", "getGooglePlusRank", "openRate", "showBanner", "showWall", "showExitAD" },
				Calls(menu));
			Assert.False(GameObject.Find("MainMenu").GetComponent<MainMenuController>().moreButton.activeSelf);

			string game = Fresh.Activity(() => {
				p.Execute("send MainMenu MsgGotoPlayClassic");
				p.Execute("wait 0.1");
				p.Execute("send BuyCoinDialogGame getshareWeChat");
				p.Execute("send BuyCoinDialogGame getshareFriendsCircle");
				p.Execute("send BuyCoinDialogGame showWallPoints");
				for (int i = 0; i < 3; i++) {
					p.Execute("send GameLevel OnPopupMenuShowed");
				}
				p.Execute("send GameLevel ReTryGame");
				p.Execute("wait 0.1");
				p.Execute("send GameLevel ReTryGame");
				p.Execute("wait 0.1");
			});
			// The expected order pins down that showTableScreen is called only after the third
			// popup and after the second retry, while each scene entry asks isShowWallPoints
			// again.
			Assert.Equal(new string[] { "isShowWallPoints", "shareWeChat", "shareFriendsCircle", "showWallPoints", "showTableScreen",
				"isShowWallPoints", "showTableScreen", "isShowWallPoints" }, Calls(game));
			p.Execute("send BuyCoinDialogGame setShowWallPoints false");
			Assert.False(GameObject.Find("BuyCoinDialogGame").GetComponent<BuyCoinDialogGame>().downAppButton.activeSelf);
		}

		/// <summary>
		/// Each captured line has the form `[activity] name(args)`; the prefix "[activity] " is 11
		/// characters, so the name runs from index 11 up to the first '('. For example `[activity]
		/// isShowWall("")` gives "isShowWall", and the empty piece after the final newline is
		/// dropped.
		/// </summary>
		static string[] Calls(string output)
		{
			return Array.ConvertAll(output.Split('\n', StringSplitOptions.RemoveEmptyEntries), l => l.Substring(11, l.IndexOf('(') - 11));
		}

		[Fact]
		public void CoinShopCreditsOnlyWhatBillingPays()
		{
			GamePlayer p = Menu();
			Assert.Contains("[activity] payMode1(\"\")", Fresh.Activity(() => p.Execute("send BuyCoinDialog BuyCoins1")));
			Assert.Equal(10, new GameDbo().CoinNum());
			// Sent as a message, GetIntegral answers "unpaid" and credits nothing, while the
			// direct call below credits 100: 10 → 110 on both labels.
			Assert.Contains("unpaid", p.Execute("send BuyCoinDialog GetIntegral 100"));
			Assert.Equal(10, new GameDbo().CoinNum());

			GameObject.Find("BuyCoinDialog").GetComponent<BuyCoinDialog>().GetIntegral("100");
			Assert.Equal("110", Text("Label-TotalCoin"));
			Assert.Equal("110", Text("Label-TotalCoinBar"));

			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 0.1");
			// A purchase made inside the game while a score is held puts the game in Retry and
			// resets the shown score to 0.
			LoadingController.gameStatus.totalScore = 500;
			GameObject.Find("BuyCoinDialogGame").GetComponent<BuyCoinDialogGame>().GetIntegral("100");
			p.Execute("wait 0.1");
			Assert.Equal(PlayStatus.Retry, LoadingController.gameStatus.playStatus);
			Assert.Equal("0", Text("Label-Score"));
			Assert.Equal(111 + 100 - 8 + 1, new GameDbo().CoinNum());
		}

		[Fact]
		public void LeaderboardTabsSetTheSubtitleAndHighlightTheirButton()
		{
			GamePlayer p = Menu();
			Assert.Equal("Classic", Text("Label-SubTitle"));
			p.Execute("send Panel-Leaderboard ButtonClickByTimeAttack");
			Assert.Equal("Time attack", Text("Label-SubTitle"));
			// The selected tab is tinted (1, 1, 0.5), the others red; switching to Nightmare turns
			// Time attack red again.
			Assert.Equal(new Color(1f, 1f, 0.5f, 1f), GameObject.Find("Button-Leaderboard-TimeAttack").GetComponent<UIWidget>().color);
			Assert.Equal(new Color(1f, 0f, 0f, 1f), GameObject.Find("Button-Leaderboard-Classic").GetComponent<UIWidget>().color);
			p.Execute("send Panel-Leaderboard ButtonClickByNightmare");
			Assert.Equal("Nightmare", Text("Label-SubTitle"));
			Assert.Equal(new Color(1f, 0f, 0f, 1f), GameObject.Find("Button-Leaderboard-TimeAttack").GetComponent<UIWidget>().color);
		}

		[Fact]
		public void PlayClassicDropsInTheBoardAndStartsPlay()
		{
			GamePlayer p = Menu();
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 0.1");
			Assert.Equal("EasyClixClassic", EngineHost.SceneName);
			Assert.Equal("1000", Text("Label-Target"));
			Assert.Equal("1", Text("Label-Level"));
			// One coin more than the 10 a fresh folder starts with elsewhere in these tests.
			Assert.Equal("11", Text("Label-Coin"));
			// The board is still Loading at 3 s and in Play by 5 s, the same 5 s that Board.Game
			// waits.
			p.Execute("wait 3");
			Assert.Equal(PlayStatus.Loading, LoadingController.gameStatus.playStatus);
			p.Execute("wait 2");
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			for (int x = 0; x < 10; x++) {
				Assert.DoesNotContain('.', Column(x));
				// The bottom row must sit at screen height 31.5, compared to 2 decimal places; '.'
				// in a column would mean an empty cell.
				Assert.Equal(BunTableController.Instance.GetGridCellByXY(x, 0).Bun.transform.position.y,
					GameLevelController.Instance.GameCamera.ScreenToWorldPoint(new Vector3(0, 31.5f, 0)).y, 2);
			}
		}

		[Fact]
		public void ATapSelectsAGroup()
		{
			GamePlayer p = Game();
			PaintNoGroups();
			// An L of three reds in the corner: the tap marks all three, and the labels show 5 × 3
			// × 3 = 45 points for the group of 3.
			Paint(0, 0, BunType.Red);
			Paint(1, 0, BunType.Red);
			Paint(0, 1, BunType.Red);
			p.Execute("tap 1 0");
			Assert.Equal(3, Selected());
			Assert.Equal("rr", Column(0).Substring(0, 2));
			Assert.Equal("45", Text("Label-Pop"));
			Assert.Equal("3", Text("Label-Star"));
			p.Execute("wait 0.2");
			// A tap on a tile with no group clears the selection.
			p.Execute("tap 5 5");
			Assert.Equal(0, Selected());
		}

		[Fact]
		public void ASecondTapPopsTheGroupForFiveNSquared()
		{
			GamePlayer p = Game();
			PaintTheLastGroup();
			p.Execute("tap 4 1");
			p.Execute("wait 0.2");
			p.Execute("tap 4 1");
			p.Execute("wait 0.2");
			// The popup praise appears at once, while the score label only reaches 2000 after the
			// count-up, and the high score is saved too.
			Assert.True(GameObject.Find("Label-Good").GetComponent<UIWidget>().alpha > 0.5f);
			Assert.Equal("0", Text("Label-Score"));
			p.Execute("wait 2.5");
			Assert.Equal("2000", Text("Label-Score"));
			Assert.Equal("2000", Text("Label-HighScore"));
			Assert.Equal(2000UL, new GameDbo().GetHighScore());
		}

		[Fact]
		public void TheBoardSettlesDownAndLeft()
		{
			GamePlayer p = Game();
			PaintNoGroups();
			for (int y = 0; y < 10; y++) {
				Paint(0, y, BunType.Red);
			}
			Paint(5, 0, BunType.Yellow);
			Paint(5, 1, BunType.Yellow);
			// `above` is column 5 from row 2 up; after the yellow pair pops it should drop two
			// rows and leave ".." at the top.
			string above = Column(5).Substring(2);
			string right = Column(1);
			p.Execute("tap 5 0");
			p.Execute("wait 0.2");
			p.Execute("tap 5 0");
			p.Execute("wait 1");
			Assert.Equal(above + "..", Column(5));
			// Popping the ten reds empties column 0, so every column moves one place left: old
			// column 1 becomes column 0, the shifted column 5 becomes column 4, and column 9 is
			// left empty.
			p.Execute("tap 0 0");
			p.Execute("wait 0.2");
			p.Execute("tap 0 0");
			p.Execute("wait 1.5");
			Assert.Equal(right, Column(0));
			Assert.Equal(above + "..", Column(4));
			Assert.Equal("..........", Column(9));
		}

		[Fact]
		public void TheHintShowsAGroupAfterThreeIdleSeconds()
		{
			GamePlayer p = Game();
			PaintNoGroups();
			Paint(9, 9, BunType.Red);
			Paint(8, 9, BunType.Red);
			Paint(0, 5, BunType.Red);
			Paint(0, 6, BunType.Red);
			// The tapped pair at (8,9)–(9,9) stays marked at 2.5 s; by 3.1 s the selection has
			// gone and the hint marks the pair at (0,5)–(0,6) instead, and after 4.2 s nothing is
			// marked.
			p.Execute("tap 9 9");
			p.Execute("wait 2.5");
			Assert.Equal("RRrr", Column(0).Substring(5, 2) + Column(8).Substring(9) + Column(9).Substring(9));
			p.Execute("wait 0.6");
			Assert.Equal("rrRR", Column(0).Substring(5, 2) + Column(8).Substring(9) + Column(9).Substring(9));
			p.Execute("wait 1.1");
			Assert.Equal(0, Selected());
		}

		[Fact]
		public void NoGroupLeftSweepsTheBoardThenEndsTheLevel()
		{
			GamePlayer p = Game();
			PopTheLastGroupOfLevelOne(p);
			// The final sweep empties columns 0, 5 and 9 within 3 s; the target for level 2 (3000)
			// shows only after the sweep.
			Until(p, () => Column(0) + Column(5) + Column(9) == new string('.', 30), 3f);
			Assert.Equal("1000", Text("Label-Target"));
			Until(p, () => Text("Label-Target") == "3000", 2f);
			Assert.Equal("2", Text("Label-Level"));
			Until(p, () => LoadingController.gameStatus.playStatus == PlayStatus.Play);
			Assert.DoesNotContain('.', Column(9));

			// With 2000 points against level 2's 3000 target, a board without groups ends in
			// Failed and the game-over animation.
			PaintNoGroups();
			Until(p, () => GameObject.Find("Panel-GameOver") != null);
			Assert.Equal(PlayStatus.Failed, LoadingController.gameStatus.playStatus);
			Assert.Equal("ShowGameOver", GameObject.Find("Panel-GameOver").GetComponent<Animation>().lastPlayed);
		}

		[Fact]
		public void GameOverRetryStartsAgainAtLevelOne()
		{
			GamePlayer p = GameOver();
			p.Execute("send GameLevel ReTryGame");
			p.Execute("wait 0.1");
			Assert.Equal("EasyClixClassic", EngineHost.SceneName);
			Assert.Null(GameObject.Find("Panel-GameOver"));
			Assert.Equal("1", Text("Label-Level"));
			Assert.Equal("0", Text("Label-Score"));
		}

		[Fact]
		public void GameOverBackGoesToTheMenu()
		{
			GamePlayer p = GameOver();
			p.Execute("send GameLevel BackToMainFromGame");
			Assert.Equal("LevelMain", EngineHost.SceneName);
		}

		[Fact]
		public void GameOverContinueForEightCoinsKeepsTheLevelsStartScore()
		{
			GamePlayer p = GameOver();
			// Continuing restores the score held when the level began (300), not the current 700,
			// and the level stays 1.
			LoadingController.gameStatus.totalScore = 700;
			LoadingController.beforeLevelTotal = 300;
			p.Execute("send GameLevel UseCoinToContinueGame");
			p.Execute("wait 0.1");
			Assert.Null(GameObject.Find("Panel-GameOver"));
			Assert.Equal("300", Text("Label-Score"));
			Assert.Equal("1", Text("Label-Level"));
			Assert.Equal("4", Text("Label-Coin"));

			Until(p, () => LoadingController.gameStatus.playStatus == PlayStatus.Play);
			PaintNoGroups();
			Until(p, () => GameObject.Find("Panel-GameOver") != null);
			// With only 4 coins left, a second continue is refused: the panel stays and the coins
			// are unchanged.
			p.Execute("send GameLevel UseCoinToContinueGame");
			p.Execute("wait 0.1");
			Assert.NotNull(GameObject.Find("Panel-GameOver"));
			Assert.Equal("4", Text("Label-Coin"));
		}

		[Fact]
		public void EscapeShowsThePopupMenuAndHidingItResumesPlay()
		{
			GamePlayer p = Game();
			Assert.Null(GameObject.Find("Panel-PopupMenu"));
			p.Execute("key Escape");
			Assert.Equal("ShowMenu", GameObject.Find("Panel-PopupMenu").GetComponent<Animation>().lastPlayed);
			// The status is set to Pause by hand before the menu is hidden, so the test can see
			// hiding switch it back to Play.
			LoadingController.gameStatus.playStatus = PlayStatus.Pause;
			p.Execute("send GameLevel OnPopupMenuHided");
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			Assert.True(GameObject.Find("Camera-UIRoot3D-Front").GetComponent<Camera>().enabled);

			// Opening and hiding the popup during the level transition must not stop level 2 from
			// starting or lead to game over.
			PopTheLastGroupOfLevelOne(p);
			p.Execute("key Escape");
			p.Execute("send GameLevel OnPopupMenuHided");
			p.Execute("wait 8");
			Assert.Equal("2", Text("Label-Level"));
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			Assert.Null(GameObject.Find("Panel-GameOver"));
		}

		[Fact]
		public void ToolShopUnlocksSlotsAndSellsTools()
		{
			GamePlayer p = Game();
			Assert.Equal("shop_add", GameObject.Find("Sprite-Lock1").GetComponent<UISprite>().spriteName);
			Assert.Equal("lock", GameObject.Find("Sprite-Lock2").GetComponent<UISprite>().spriteName);
			Assert.Null(GameObject.Find("Button_Add1"));
			Assert.NotNull(GameObject.Find("Button_BuyCoin1"));
			LoadingController.gameStatus.currentLevel = 3;
			// 11 coins held on entering play plus 239 makes 250; at level 3 the fourth slot
			// unlocks.
			new GameDbo().AddCoin(239);
			p.Execute("wait 0.1");
			Assert.Equal("shop_add", GameObject.Find("Sprite-Lock4").GetComponent<UISprite>().spriteName);
			Assert.NotNull(GameObject.Find("Button_Add4"));

			p.Execute("send Panel-BuyItem OnBuyItemOpen @Button_Add4");
			Assert.Equal("200", Text("Label-Price"));
			Assert.Equal("push_move", GameObject.Find("Sprite-Item").GetComponent<UISprite>().spriteName);
			p.Execute("send Panel-BuyItem BuyItem");
			// The tool costs 200, so 250 − 200 = 50 remain; the second purchase with 50 coins is
			// refused and changes nothing.
			Assert.Equal("50", Text("Label-TotalCoin"));
			Assert.Equal("1", Text("Label-ItemCount4"));
			p.Execute("send Panel-BuyItem BuyItem");
			Assert.Equal("50", Text("Label-TotalCoin"));
			Assert.Equal("1", Text("Label-ItemCount4"));
		}

		static string[] Rows()
		{
			// Reads each leaderboard row as its rank label and score label, such as "1. 5000".
			Transform list = GameObject.Find("Panel-Leaderboard").GetComponent<PanelLeaderboardController>().recordListRoot.transform;
			string[] rows = new string[list.childCount];
			for (int i = 0; i < rows.Length; i++) {
				Transform row = list.GetChild(i);
				rows[i] = row.Find("Label-Item-No").GetComponent<UILabel>().text + " " + row.Find("Label-Item-ScoreLevel").GetComponent<UILabel>().text;
			}
			return rows;
		}

		[Fact]
		public void AGameThatEndsIsListedOnTheClassicBoard()
		{
			string data = Fresh.DataPath();
			// The classic leaderboard file is written to the same data folder before the menu
			// starts, so the menu lists these records.
			EngineHost.Reset(data);
			SyvolinLocalLeaderboard earlier = new SyvolinLocalLeaderboard(Const.FILE_LEADERBOARD_CLASSIC);
			earlier.AddNewRecord(5000, "Ann");
			earlier.AddNewRecord(10, "Bob");
			earlier.SaveDataToFile();

			GamePlayer p = Menu(data);
			Assert.Equal(new string[] { "1. 5000", "2. 10" }, Rows());
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 5");
			PaintNoGroups();
			// The only group is this red pair, worth 5 × 2 × 2 = 20 points; popping it leaves no
			// move and a score below the target, so the game ends.
			Paint(0, 0, BunType.Red);
			Paint(1, 0, BunType.Red);
			p.Execute("tap 0 0");
			p.Execute("wait 0.2");
			p.Execute("tap 0 0");
			Until(p, () => GameObject.Find("Panel-GameOver") != null);
			p.Execute("send GameLevel BackToMainFromGame");
			p.Execute("wait 0.1");

			// The new 20 is ranked between the earlier records by score, and only the Classic tab
			// lists it.
			Assert.Equal(new string[] { "1. 5000", "2. 20", "3. 10" }, Rows());
			p.Execute("send Panel-Leaderboard ButtonClickByTimeAttack");
			Assert.Empty(Rows());
			p.Execute("send Panel-Leaderboard ButtonClickByClassic");
			Assert.Equal(3, Rows().Length);
		}
	}
}
