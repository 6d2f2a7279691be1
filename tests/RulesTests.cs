/*
 * Unit tests fix the storage rules of GameDbo and SyvolinLocalLeaderboard: buying and using tools,
 * the daily login reward and streak counter, the high score, and a size-limited leaderboard kept
 * best first and saved to a file. Each test starts with Fresh.Engine() and then seeds PlayerPrefs,
 * either directly or through LastLogin. Many tests read results back through a new GameDbo or
 * board, so they check what was stored rather than what one instance holds in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class GameDboTests
	{
		/// <summary>
		/// Stores the last login as the DateTime's default string form under "last_day" and the
		/// streak under "combo_day". The daily-reward and combo tests use these two keys to place
		/// the previous login relative to now.
		/// </summary>
		static void LastLogin(DateTime when, int combo)
		{
			PlayerPrefs.SetString("last_day", string.Empty + when);
			PlayerPrefs.SetInt("combo_day", combo);
		}

		[Fact]
		public void BuyToolWithEnoughCoinsChargesOnceAndAddsTheCount()
		{
			Fresh.Engine();
			GameDbo dbo = new GameDbo();
			dbo.AddCoin(120);
			Assert.True(dbo.BuyTool(GameDbo.KEY_TOOL_BOMB, 3));
			// A second GameDbo reads the balance back, so the charge must have been stored. Only
			// one PRICE_TOOL_BOMB is taken even though three bombs are added: 120 coins leave 120
			// minus that price.
			Assert.Equal(120 - GameDbo.PRICE_TOOL_BOMB, new GameDbo().CoinNum());
			Assert.Equal(3, dbo.GetToolNumByName(GameDbo.KEY_TOOL_BOMB));
		}

		[Fact]
		public void BuyToolWithTooFewCoinsChargesNothing()
		{
			Fresh.Engine();
			GameDbo dbo = new GameDbo();
			// One coin short of the price is the boundary case. The purchase must fail and leave
			// both the balance and the tool count unchanged.
			dbo.AddCoin(GameDbo.PRICE_TOOL_BULLDOZER - 1);
			Assert.False(dbo.BuyTool(GameDbo.KEY_TOOL_BULLDOZER, 1));
			Assert.Equal(GameDbo.PRICE_TOOL_BULLDOZER - 1, new GameDbo().CoinNum());
			Assert.Equal(0, dbo.GetToolNumByName(GameDbo.KEY_TOOL_BULLDOZER));
		}

		[Fact]
		public void ConsumeToolWithEnoughTakesTheCount()
		{
			Fresh.Engine();
			// Writing the tool key straight into PlayerPrefs makes it the owned count that
			// GetToolNumByName reads. Using 2 of 3 leaves 1.
			PlayerPrefs.SetInt(GameDbo.KEY_TOOL_STEP, 3);
			Assert.True(new GameDbo().ConsumeTool(GameDbo.KEY_TOOL_STEP, 2));
			Assert.Equal(1, new GameDbo().GetToolNumByName(GameDbo.KEY_TOOL_STEP));
		}

		[Fact]
		public void ConsumeToolWithTooFewTakesNothing()
		{
			Fresh.Engine();
			PlayerPrefs.SetInt(GameDbo.KEY_TOOL_STEP, 1);
			// Asking for 2 with only 1 owned must return false and keep the 1, not clamp it to
			// zero.
			Assert.False(new GameDbo().ConsumeTool(GameDbo.KEY_TOOL_STEP, 2));
			Assert.Equal(1, new GameDbo().GetToolNumByName(GameDbo.KEY_TOOL_STEP));
		}

		[Fact]
		public void ClearTempToolsZeroesTempCountsOnly()
		{
			Fresh.Engine();
			// Both the temp key and its permanent counterpart are set, so the test can show that
			// only the temp one is zeroed. Reading with default -1 tells a stored 0 apart from a
			// missing key.
			PlayerPrefs.SetInt(GameDbo.KEY_TOOL_BOMB_TEMP, 2);
			PlayerPrefs.SetInt(GameDbo.KEY_TOOL_BOMB, 4);
			new GameDbo().ClearTempTools();
			Assert.Equal(0, PlayerPrefs.GetInt(GameDbo.KEY_TOOL_BOMB_TEMP, -1));
			Assert.Equal(4, PlayerPrefs.GetInt(GameDbo.KEY_TOOL_BOMB, 0));
		}

		[Fact]
		public void DailyRewardOnFirstRunPaysTenButReturnsMinusOne()
		{
			Fresh.Engine();
			// With no stored login the call returns -1 yet still credits 10 coins, so the return
			// value alone does not show whether coins were paid.
			Assert.Equal(-1, new GameDbo().DailyCoinReward());
			Assert.Equal(10, new GameDbo().CoinNum());
		}

		[Fact]
		public void DailyRewardOnTheSameDayPaysNothing()
		{
			Fresh.Engine();
			LastLogin(DateTime.Now, 3);
			// A login stamped now counts as the same day: the call returns -1 and pays no coins,
			// whatever the streak.
			Assert.Equal(-1, new GameDbo().DailyCoinReward());
			Assert.Equal(0, new GameDbo().CoinNum());
		}

		[Fact]
		public void DailyRewardNextDayAtComboFivePaysTen()
		{
			Fresh.Engine();
			// A last login 25 hours back is the next-day case here. At streak 5 it pays 10 and
			// stores 6.
			LastLogin(DateTime.Now.AddHours(-25), 5);
			Assert.Equal(10, new GameDbo().DailyCoinReward());
			Assert.Equal(10, new GameDbo().CoinNum());
			Assert.Equal(6, PlayerPrefs.GetInt("combo_day", 0));
		}

		[Fact]
		public void DailyRewardNextDayAtComboSixPaysTwenty()
		{
			Fresh.Engine();
			// Streak 6 is where the payout rises from 10 to 20.
			LastLogin(DateTime.Now.AddHours(-25), 6);
			Assert.Equal(20, new GameDbo().DailyCoinReward());
			Assert.Equal(20, new GameDbo().CoinNum());
		}

		[Fact]
		public void DailyRewardAfterAGapRestartsTheStreakAndPaysTen()
		{
			Fresh.Engine();
			// Three days back breaks the streak: even from 8 it restarts at 1 and pays the base
			// 10.
			LastLogin(DateTime.Now.AddDays(-3), 8);
			Assert.Equal(10, new GameDbo().DailyCoinReward());
			Assert.Equal(10, new GameDbo().CoinNum());
			Assert.Equal(1, PlayerPrefs.GetInt("combo_day", 0));
		}

		[Fact]
		public void ComboDaysOnFirstRunIsOne()
		{
			Fresh.Engine();
			Assert.Equal(1, new GameDbo().ComboDays());
		}

		[Fact]
		public void ComboDaysOnTheSameDayIsZero()
		{
			Fresh.Engine();
			LastLogin(DateTime.Now, 3);
			Assert.Equal(0, new GameDbo().ComboDays());
		}

		[Fact]
		public void ComboDaysNextDayCountsUp()
		{
			Fresh.Engine();
			LastLogin(DateTime.Now.AddHours(-25), 2);
			Assert.Equal(3, new GameDbo().ComboDays());
			Assert.Equal(3, PlayerPrefs.GetInt("combo_day", 0));
		}

		[Fact]
		public void ComboDaysWrapsAtFiveAndStoresZero()
		{
			Fresh.Engine();
			LastLogin(DateTime.Now.AddHours(-25), 4);
			// From 4, the next day returns 5 but stores 0, unlike DailyCoinReward, which moved 5
			// to 6. A later next-day call would then count up from 0.
			Assert.Equal(5, new GameDbo().ComboDays());
			Assert.Equal(0, PlayerPrefs.GetInt("combo_day", -1));
		}

		[Fact]
		public void ComboDaysAfterAGapIsOne()
		{
			Fresh.Engine();
			LastLogin(DateTime.Now.AddDays(-3), 3);
			Assert.Equal(1, new GameDbo().ComboDays());
			Assert.Equal(1, PlayerPrefs.GetInt("combo_day", 0));
		}

		[Fact]
		public void HighScoreIsKept()
		{
			Fresh.Engine();
			// 18000000000000000000 is above long.MaxValue but within ulong, so the round trip must
			// keep the full unsigned range.
			new GameDbo().SetHighScore(18000000000000000000UL);
			Assert.Equal(18000000000000000000UL, new GameDbo().GetHighScore());
		}

		[Fact]
		public void UnreadableHighScoreReadsAsZero()
		{
			Fresh.Engine();
			// A stored string that does not parse as a number must read as 0.
			PlayerPrefs.SetString(GameDbo.KEY_HIGH_SCORE, "abc");
			Assert.Equal(0UL, new GameDbo().GetHighScore());
		}
	}

	public class LeaderboardTests
	{
		/// <summary>
		/// Maps the records to their scores in list order, so assertions check ordering as well as
		/// content.
		/// </summary>
		static ulong[] Scores(SyvolinLocalLeaderboard board)
		{
			return board.MyList.Select(r => r.GetScore).ToArray();
		}

		static SyvolinLocalLeaderboard Board(int size, params ulong[] scores)
		{
			// Every board here uses the file name "x.leader", and each record's name is "p"
			// followed by its score.
			SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard("x.leader", size);
			foreach (ulong s in scores) {
				board.AddNewRecord(s, "p" + s);
			}
			return board;
		}

		[Fact]
		public void RecordsAreKeptBestFirst()
		{
			Fresh.Engine();
			Assert.Equal(new ulong[] { 900, 700, 500 }, Scores(Board(20, 500, 900, 700)));
		}

		[Fact]
		public void RecordsAreTrimmedToTheBoardSize()
		{
			Fresh.Engine();
			// With size 3, five scores given in mixed order keep only the three highest, best
			// first.
			Assert.Equal(new ulong[] { 900, 800, 700 }, Scores(Board(3, 100, 900, 700, 300, 800)));
		}

		[Fact]
		public void RankIsTheFirstPlaceStrictlyBeaten()
		{
			Fresh.Engine();
			// Trace on 900, 500, 500 with size 3: 500 strictly beats no entry and the board is
			// full, so -1. 600 first beats the 500 at index 1, and 1000 beats index 0. With size
			// 20 the same list has room, so 400 ranks at index 3, just past the end.
			SyvolinLocalLeaderboard board = Board(3, 900, 500, 500);
			Assert.Equal(-1, board.GetRankWithScore(500));
			Assert.Equal(1, board.GetRankWithScore(600));
			Assert.Equal(0, board.GetRankWithScore(1000));
			Assert.Equal(3, Board(20, 900, 500, 500).GetRankWithScore(400));
		}

		[Fact]
		public void DelRecordByIndexRemovesThatRecord()
		{
			Fresh.Engine();
			SyvolinLocalLeaderboard board = Board(20, 900, 700, 500);
			board.DelRecordByIndex(1);
			Assert.Equal(new ulong[] { 900, 500 }, Scores(board));
		}

		[Fact]
		public void DelRecordByIndexPastTheEndLeavesTheList()
		{
			Fresh.Engine();
			SyvolinLocalLeaderboard board = Board(20, 900, 700);
			// Index 2 equals the count of this two-record list, and the list must stay as it is.
			board.DelRecordByIndex(2);
			Assert.Equal(new ulong[] { 900, 700 }, Scores(board));
		}

		[Fact]
		public void SavedBoardLoadsBackAndIsNotPlainText()
		{
			Fresh.Engine();
			SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard("x.leader", 20);
			board.AddNewRecord(900, "Alice");
			board.AddNewRecord(500, "Bob");
			Assert.True(board.SaveDataToFile());

			// A new board opened on the same file name loads the saved records in order, names
			// included.
			SyvolinLocalLeaderboard loaded = new SyvolinLocalLeaderboard("x.leader", 20);
			Assert.Equal(new ulong[] { 900, 500 }, Scores(loaded));
			Assert.Equal(new[] { "Alice", "Bob" }, loaded.MyList.Select(r => r.GetName).ToArray());

			string onDisk = Encoding.UTF8.GetString(File.ReadAllBytes(Application.persistentDataPath + "/x.leader"));
			// The raw file must contain neither a stored name, an XML declaration nor the text
			// userScore.
			Assert.DoesNotContain("Alice", onDisk);
			Assert.DoesNotContain("<?xml", onDisk);
			Assert.DoesNotContain("userScore", onDisk);

			// Passing a name writes the board under that name instead, and a board opened on it
			// loads the same scores.
			Assert.True(loaded.SaveDataToFile("y.leader"));
			Assert.Equal(new ulong[] { 900, 500 }, Scores(new SyvolinLocalLeaderboard("y.leader", 20)));
		}
	}
}
