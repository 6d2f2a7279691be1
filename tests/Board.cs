using System;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The running game as the tests reach it: the player at the menu or in play, the board's
	/// cells, and a way to lay out tile colours.
	/// </summary>
	public static class Board
	{
		public static GamePlayer Menu(string dataPath = null)
		{
			GamePlayer p = Fresh.Player(dataPath);
			p.Execute("wait 0.1");
			return p;
		}

		/// <summary>The game scene in Play on a random board, as Play Classic leaves it.</summary>
		public static GamePlayer Game()
		{
			GamePlayer p = Menu();
			p.Execute("send MainMenu MsgGotoPlayClassic");
			p.Execute("wait 5");
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			return p;
		}

		public static GameLogic Logic()
		{
			FieldInfo f = typeof(BunTableController).GetField("gameLogic", BindingFlags.Instance | BindingFlags.NonPublic);
			return (GameLogic)f.GetValue(BunTableController.Instance);
		}

		public static GridCell Cell(int x, int y)
		{
			return BunTableController.Instance.GetGridCellByXY(x, y);
		}

		public static void Paint(int x, int y, BunType colour)
		{
			SpriteBun bun = Cell(x, y).Bun;
			bun.Type = new TypeSet(BunEffect.Bun, colour, BunAction.Move, 0);
			bun.SetBunImage();
		}

		/// <summary>
		/// Three colours laid so that no two neighbours match (they differ by 1 left and right and
		/// by 2 up and down, modulo 3): no group is left.
		/// </summary>
		public static void PaintNoGroups()
		{
			BunType[] colours = { BunType.Blue, BunType.Green, BunType.Orange };
			for (int x = 0; x < 10; x++) {
				for (int y = 0; y < 10; y++) {
					Paint(x, y, colours[(x + 2 * y) % 3]);
				}
			}
		}

		/// <summary>A column's letters as `show` prints them, bottom row first.</summary>
		public static string Column(int x)
		{
			string s = "";
			for (int y = 0; y < 10; y++) {
				s += GamePlayer.TileLetter(x, y);
			}
			return s;
		}

		public static void Until(GamePlayer p, Func<bool> condition, float seconds = 10f)
		{
			for (float t = 0; !condition(); t += 0.1f) {
				Assert.True(t < seconds, "timed out");
				p.Execute("wait 0.1");
			}
		}
	}
}
