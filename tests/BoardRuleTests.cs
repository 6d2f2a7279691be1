using System.Collections.Generic;
using Player;
using UnityEngine;
using Xunit;
using static Tests.Board;

namespace Tests
{
	/// <summary>
	/// Board rules of GameLogic as the running board uses them: the game scene is brought to Play,
	/// the visible 10x10 board is repainted with a pattern that has no two equal neighbours, and
	/// each case then places its own tiles in colours the pattern does not use.
	/// </summary>
	public class BoardRuleTests
	{
		static GamePlayer StartBoard()
		{
			GamePlayer p = Game();
			PaintNoGroups();
			return p;
		}

		static BunType At(int x, int y)
		{
			return Cell(x, y).Type.Set;
		}

		static void AssertSettledAt(int x, int y, BunType colour)
		{
			GridCell c = Cell(x, y);
			Assert.Equal(colour, c.Type.Set);
			Assert.Equal(colour, c.Bun.Type.Set);
			Assert.Equal(BunStatus.Yes, c.Bun.Status);
			Assert.Equal(Logic().CellPos[x, y], c.Bun.transform.position);
		}

		// A pair out of the way, so the board still has a move and does not start its final sweep.
		static void KeepAMove()
		{
			Paint(0, 9, BunType.Purple);
			Paint(1, 9, BunType.Purple);
		}

		static HashSet<GridCell> Cells(params int[] xy)
		{
			HashSet<GridCell> set = new HashSet<GridCell>();
			for (int i = 0; i < xy.Length; i += 2) {
				set.Add(Cell(xy[i], xy[i + 1]));
			}
			return set;
		}

		// Group search, as a tap runs it.

		[Fact]
		public void TapGroupOfAPairIsBothCells()
		{
			StartBoard();
			Paint(4, 4, BunType.Red);
			Paint(5, 4, BunType.Red);
			List<GridCell> group = Logic().GetHitCellGroup(Cell(4, 4));
			Assert.Equal(Cells(4, 4, 5, 4), new HashSet<GridCell>(group));
			Assert.Equal(2, group.Count);
		}

		[Fact]
		public void TapGroupOfALoneTileIsEmpty()
		{
			StartBoard();
			Paint(4, 4, BunType.Red);
			Assert.Empty(Logic().GetHitCellGroup(Cell(4, 4)));
		}

		[Fact]
		public void TapGroupFollowsAnLShape()
		{
			StartBoard();
			Paint(2, 5, BunType.Yellow);
			Paint(2, 6, BunType.Yellow);
			Paint(2, 7, BunType.Yellow);
			Paint(3, 5, BunType.Yellow);
			List<GridCell> group = Logic().GetHitCellGroup(Cell(2, 7));
			Assert.Equal(Cells(2, 5, 2, 6, 2, 7, 3, 5), new HashSet<GridCell>(group));
			Assert.Equal(4, group.Count);
		}

		// Fall and slide, run to the end by the board's frames.

		[Fact]
		public void TilesAboveAGapFallOneRow()
		{
			GamePlayer p = StartBoard();
			KeepAMove();
			Paint(3, 5, BunType.Red);
			Paint(3, 6, BunType.Yellow);
			Paint(3, 4, BunType.Empty);
			Logic().CheckTableBunFall();
			p.Execute("wait 1");
			AssertSettledAt(3, 4, BunType.Red);
			AssertSettledAt(3, 5, BunType.Yellow);
			AssertSettledAt(3, 3, BunType.Blue);
			Assert.Equal(BunType.Empty, At(3, 9));
			Assert.Equal(0, LoadingController.runningBunCount);
		}

		[Fact]
		public void AnEmptyColumnIsFilledFromItsRight()
		{
			GamePlayer p = StartBoard();
			KeepAMove();
			BunType[] right = new BunType[10];
			for (int y = 0; y < 10; y++) {
				right[y] = At(5, y);
			}
			for (int y = 0; y < 20; y++) {
				Paint(4, y, BunType.Empty);
			}
			Logic().CheckTableBunLeft();
			p.Execute("wait 1");
			for (int y = 0; y < 10; y++) {
				AssertSettledAt(4, y, right[y]);
				Assert.Equal(BunType.Empty, At(9, y));
			}
			Assert.Equal(0, LoadingController.runningBunCount);
		}

		// No group left.

		[Fact]
		public void HintFindsNothingOnABoardWithoutGroups()
		{
			StartBoard();
			Assert.Empty(Logic().TipsShow());
		}

		[Fact]
		public void HintFindsTheOnlyPair()
		{
			StartBoard();
			Paint(6, 3, BunType.Red);
			Paint(6, 4, BunType.Red);
			Assert.Equal(Cells(6, 3, 6, 4), new HashSet<GridCell>(Logic().TipsShow()));
		}
	}
}
