using Player;
using UnityEngine;
using Xunit;
using static Tests.Board;

namespace Tests
{
	/// <summary>
	/// The board effects the game offers as calls (bulldozer sweep, cross killer, refill, wrong-tap
	/// mark, table move), each run through the game's own code on a running 10x10 board.
	/// </summary>
	public class BoardEffectTests
	{
		// The game scene in Play on a full random board, with the "no group left" check pushed far
		// off so no final sweep ends the level mid-test.
		static GamePlayer StartGame()
		{
			GamePlayer p = Game();
			LoadingController.lastMoveTime2 = -100f;
			return p;
		}

		static int WrongMarks(SpriteBun bun)
		{
			int n = 0;
			foreach (Transform child in bun.transform) {
				tk2dSprite sp = child.GetComponent<tk2dSprite>();
				if (sp != null && sp.CurrentSpriteName == "wrong_hit") {
					n++;
				}
			}
			return n;
		}

		[Fact]
		public void BulldozerEmptiesColumnsZeroToSevenOfItsRowAndTheRowBelowThenPlayResumes()
		{
			GamePlayer p = StartGame();
			SpriteBun[] swept = new SpriteBun[16];
			for (int x = 0; x < 8; x++) {
				swept[x] = Cell(x, 5).Bun;
				swept[8 + x] = Cell(x, 4).Bun;
			}
			Cell(3, 5).Bun.PushEffectAction();
			Assert.Equal(PlayStatus.Waiting, LoadingController.gameStatus.playStatus);
			Assert.Equal(BunType.Empty, Cell(3, 5).Type.Set);

			p.Execute("wait 3");
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			Assert.Equal(0, LoadingController.runningBunCount);
			// Popped tiles turn empty for good; falls only move them up their columns.
			foreach (SpriteBun bun in swept) {
				Assert.Equal(BunType.Empty, bun.Type.Set);
			}
		}

		[Fact]
		public void ScreenTipsKillerTurnsTheTopTileOfColumnZeroIntoACross()
		{
			GamePlayer p = StartGame();
			GridCell cell = Logic().ScreenTipsKiller();
			Assert.Equal(0, cell.x);
			Assert.Equal(9, cell.y);
			Assert.Equal(BunEffect.Cross, cell.Bun.Type.Effect);
			Assert.Equal(BunStatus.Yes, cell.Bun.Status);

			cell.Bun.SetBunImage();
			Assert.Equal('+', GamePlayer.TileLetter(0, 9));
		}

		[Fact]
		public void CheckTableBunEmptyGivesAnEmptiedCellAColourBackInPlace()
		{
			GamePlayer p = StartGame();
			GridCell cell = Cell(4, 4);
			SpriteBun bun = cell.Bun;
			bun.Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);

			Logic().CheckTableBunEmpty();
			p.Execute("wait 1");
			Assert.Same(bun, cell.Bun);
			Assert.True(cell.Type.Set > 0);
			Assert.Equal(BunStatus.Yes, bun.Status);
			Assert.Equal(Logic().CellPos[4, 4], bun.transform.position);
		}

		[Fact]
		public void HitWrongTipsShowsAMarkOnTheTileUntilItHasFaded()
		{
			GamePlayer p = StartGame();
			SpriteBun bun = Cell(2, 2).Bun;
			BunTableController.Instance.HitWrongTips(bun);
			Assert.Equal(1, WrongMarks(bun));

			p.Execute("wait 0.3");
			Assert.Equal(1, WrongMarks(bun));
			p.Execute("wait 0.7");
			Assert.Equal(0, WrongMarks(bun));
		}

		[Fact]
		public void MoveToPositionMovesTheTableResetsCellPositionsAndResumesPlay()
		{
			GamePlayer p = StartGame();
			GameObject table = BunTableController.Instance.gameObject;
			Vector3 target = table.transform.position + new Vector3(0, -30, 0);
			Vector3 oldCell = Logic().CellPos[0, 0];
			LoadingController.gameStatus.playStatus = PlayStatus.Waiting;

			BunTableController.Instance.MoveToPosition(table, target, 0.5f, 0.2f);
			p.Execute("wait 0.5");
			Assert.Equal(PlayStatus.Waiting, LoadingController.gameStatus.playStatus);
			p.Execute("wait 0.5");
			Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
			Assert.Equal(target, table.transform.position);
			// The tiles ride along with the table and CellPos follows them.
			Assert.Equal(oldCell + new Vector3(0, -30, 0), Logic().CellPos[0, 0]);
			Assert.Equal(Cell(0, 0).Bun.transform.position, Logic().CellPos[0, 0]);
		}
	}
}
