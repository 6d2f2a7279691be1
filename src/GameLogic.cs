/*
 * Models the board of a tile-popping grid: a fixed 50 by 50 array of GridCell records plus a
 * matching array of world positions, of which only GameSize.columns by GameSize.rows are used.
 * Rows below LoadingController.curRowIndex are out of play, and most scans cover SCREEN_ROWS_COUNT
 * rows from there. CheckTableBunFall packs tiles toward that row, CheckTableBunLeft slides runs of
 * tiles left into gaps, and CheckTableBunEmpty marks empty cells Reborn. All of these move tiles
 * by swapping sprites through ExchangeBunData and setting status flags on them. Group searches
 * flood same-colour neighbours through GetCellLinked using the shared CellChecked list. GameSize
 * must be set before nearly any method is called.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 泡泡逻辑
/// </summary>
public class GameLogic
{ 
	/// <summary>
	/// With the default zero columns, every loop is skipped and GetGridCellByXY returns null.
	/// </summary>
	protected GameSizeItem curSize;
	public List<BunType> typeList = new List<BunType>();
	/// <summary>
	/// GetCellGroup clears and returns this same instance each time, so a later call empties the
	/// list an earlier caller still holds.
	/// </summary>
	public List<GridCell> CellGroup = new List<GridCell>();
	/// <summary>
	/// Holds the sprite Index values already visited by the current group search. A cell whose
	/// Index is here is not examined again.
	/// </summary>
	public List<int> CellChecked = new List<int>();

	/// <summary>
	/// CellPosReset fills this from each sprite. ExchangeBunData reads target positions from it.
	/// </summary>
	protected Vector3[,] GridPos = new Vector3[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];
	protected GridCell[,] GridCells = new GridCell[Const.MAX_COLS_COUNT, Const.MAX_ROWS_COUNT];

	/// <summary>
	/// Builds a GridCell for every slot of the full array, so indexing never meets a null cell,
	/// even outside the active size.
	/// </summary>
	public GameLogic()
	{
		for (int i = 0; i < Const.MAX_COLS_COUNT; i++)
		{
			for (int j = 0; j < Const.MAX_ROWS_COUNT; j++)
			{
                GridCells[i, j] = new GridCell(i, j);
            }
		}
    }

    public Vector3[,] CellPos
	{
		get { return GridPos; }
		set { GridPos = value; }
	}

	public GridCell[,] GameGrid
	{
		get { return GridCells; }
	}

	public GameSizeItem GameSize
	{
		get { return curSize; }
		set { curSize = value; }
	}

	/// <summary>
	/// 初始化网格数据
	/// </summary>
	public void InitTableBunTypes()
	{
		///洗牌 打乱
		typeList.Clear();
		typeList.AddRange(Const.BunTypeList);
		// Removing one random entry leaves five colours for this board.
		typeList.RemoveAt(Random.Range(0, typeList.Count));
		int i, j;
		for (i = 0; i < curSize.columns; i++)
		{
			for (j = 0; j < curSize.rows; j++)
			{
				// Rows 10 and up get a random colour from the shortened list. Rows 0 to 9 are set
				// Empty. Every cell gets the Bun effect, Move action and a count of 0.
				if (j > 9)
				{
					GameGrid[i, j].Type = new TypeSet(BunEffect.Bun, typeList[Random.Range(0, typeList.Count)], BunAction.Move, 0);
				}
				else
				{
					GameGrid[i, j].Type = new TypeSet(BunEffect.Bun, BunType.Empty, BunAction.Move, 0);
				}
			}
		}
	}

	public void SetGridCellType(int x, int y, TypeSet type)
	{
		// Only negative coordinates are rejected. Values up to 49 are accepted even beyond
		// curSize, and 50 or more throws.
		if (x >= 0 && y >= 0)
		{
			GridCells[x, y].Type = type;
		}
	}

	/// <summary>
	/// 检查克制效果物品，往左移动 往这不存在物品就是停止
	/// </summary>
	/// <param name="cell"></param>
	/// <returns></returns>
	public int FindPositionToLeftX(GridCell cell)
	{
		// Walks left along the cell's row and returns the column the tile should settle in. That
		// is one right of the first occupied cell, 0 if empties reach column 0, or one right of an
		// empty cell whose lower cell has Move action. On row minY, empties are passed over.
		// Example: y is minY+1, x is 3, column 2 is empty and cell (2, y-1) has Move, so the
		// result is 3.
		int x = cell.x;
		int y = cell.y;
		int minY = LoadingController.curRowIndex;
		int setX = x;

		for (int i = x - 1; i >= 0; i--)
		{
			if (GridCells[i, y].Type.Set == BunType.Empty)
			{
				if (i == 0)
				{
					setX = 0;
					break;
				}
				else
				{
					if (y == minY)
					{
						continue;
					}
					else
					{
						if (y - 1 >= 0)
						{
							if (GridCells[i, y - 1].Type.Action == BunAction.Move)
							{
								setX = i + 1;
								break;
							}
						}
					}
				}
			}
			else
			{
				setX = i + 1;
				break;
			}
		}

		return setX;
	}

	/// <summary>
	/// 检查普通 泡泡往下掉
	/// </summary>
	/// <param name="cell"></param>
	/// <returns></returns>
	public int FindPositionToFallY(GridCell cell)
	{
		// Scans down from y-1 to minY and returns one above the first occupied cell, or minY if
		// all are empty. Example: minY is 10 and the cell is at y 13, with rows 12 and 11 empty
		// and row 10 occupied, so the result is 11. A cell already at minY returns its own y.
		int x = cell.x;
		int y = cell.y;
		int minY = LoadingController.curRowIndex;
		int setY = y;

		for (int j = y - 1; j >= minY; j--)
		{
			if (GridCells[x, j].Type.Set != BunType.Empty)
			{
				setY = j + 1;
				break;
			}
			if (j == minY)
			{
				if (GridCells[x, j].Type.Set == BunType.Empty)
				{
					setY = minY;
					break;
				}
			}
		}
		return setY;
	}

	/// <summary>
	/// 获得目标网格Cell
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	public GridCell GetGridCellByXY(int x, int y)
	{
		// Returns null left or right of the board, below the current row, or at or above
		// curSize.rows. Neighbour checks rely on this null.
		int minY = LoadingController.curRowIndex;
		//不超去网格
		if (x >= 0 && y >= minY && x < curSize.columns && y < curSize.rows)
		{
			return GameGrid[x, y];
		}
		return null;
	}

	/// <summary>
	/// 初始化网格数据的坐标
	/// </summary>
	public void CellPosReset()
	{
		for (int i = 0; i < curSize.columns; i++)
		{
			for (int j = 0; j < curSize.rows; j++)
			{
				GridCell cell = GridCells[i, j];
				// Every cell's Bun must already be assigned, since its current position becomes
				// the slot position.
				CellPos[i, j] = cell.Bun.transform.position;
			}
		}
	}

	/// <summary>
	/// 全体交换网格里的泡泡数据
	/// </summary>
	/// <param name="to"></param>
	/// <param name="me"></param>
	public void ExchangeBunData(SpriteBun to, SpriteBun me)
	{
		// Both target positions are read while Col and Row still name the old slots. The cells
		// then swap Bun and take the Type of the sprite they now hold, and finally each sprite's
		// Col and Row are rewritten to its new slot.
		me.TargetPosition = CellPos[to.Col, to.Row];
		to.TargetPosition = CellPos[me.Col, me.Row];

		GameGrid[to.Col, to.Row].Bun = me;
		GameGrid[to.Col, to.Row].Type = me.Type;
		GameGrid[me.Col, me.Row].Bun = to;
		GameGrid[me.Col, me.Row].Type = to.Type;

        // Saves the old slot of to before the next two assignments overwrite to.Col and to.Row.
        int x1 = to.Col;  int y1 = to.Row;
		GameGrid[me.Col, me.Row].Bun.Col = me.Col;
		GameGrid[me.Col, me.Row].Bun.Row = me.Row;
		GameGrid[x1, y1].Bun.Col = x1;
		GameGrid[x1, y1].Bun.Row = y1;
	}

    /// <summary>
    /// 得到 菱形区域 最大的 格子Y 坐标
    /// </summary>
    public int CheckTableMaxRow()
	{
		// Scans each column from the top and takes the first cell that is not empty, wall or
		// grass, keeping the highest such row. Returns that row plus one, for example 15 when the
		// column tops are at rows 14 and 12. Returns 1 when nothing qualifies.
		int maxY = 0;
		for (int i = 0; i < curSize.columns; i++)
		{
			for (int j = curSize.rows - 1; j >= 0; j--)
			{
				GridCell cell = GameGrid[i, j];
				if (cell.Type.Set == BunType.Empty)
				{
					continue;
				}
				if (cell.Type.Effect == BunEffect.Wall)
				{
					continue;
				}
				if (cell.Type.Effect == BunEffect.Grass)
				{
					continue;
				}

				if (maxY < j)
				{
					maxY = j;
					break;
				}
			}
		}
		return maxY + 1;
	}

	/// <summary>
	/// 在 网格区域顶部是否是 全空
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <returns></returns>
	private bool IsTopRowEmpty(int x, int y)
	{
		// True when column x holds only Empty cells from row y up to curSize.rows.
		for (int j = y; j < curSize.rows; j++)
		{
			GridCell cell = GameGrid[x, j];
			if (cell.Type.Set != BunType.Empty)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 检查面板格子是否有空位 补全
	/// </summary>
	public void CheckTableBunEmpty()
	{
		// Each empty cell's sprite keeps its current x and y as TargetPosition, is moved to z
		// -200, and is marked Reborn.
		for (int i = 0; i < curSize.columns; i++)
		{
			for (int j = 0; j < curSize.rows; j++)
			{
				GridCell cell = GameGrid[i, j];
				if (cell.Type.Set == BunType.Empty)
				{
					Vector3 p = cell.Bun.transform.position;
					cell.Bun.TargetPosition = new Vector3(p.x, p.y, p.z);
					cell.Bun.transform.position = new Vector3(p.x, p.y, -200f);
					cell.Bun.Status = BunStatus.Reborn;
				}
			}
		}
	}

	/// <summary>
	/// 泡泡向下掉
	/// </summary>
	public void CheckTableBunFall()
	{
		// Starts a fall in column x at an empty cell that lies on row minY. It does the same for
		// an empty cell whose lower neighbour is a settled (Status Yes) tile that is not empty.
		int minY = LoadingController.curRowIndex;
		//从最底行泡泡检查 是否可以掉落
		for (int x = 0; x < curSize.columns; x++)
		{
			for (int y = minY; y < curSize.rows; y++)
			{
				GridCell cell = GameGrid[x, y];
				if (cell.Type.Set == BunType.Empty)
				{
					if (y == minY)
					{
						BunFallColumn(x, y);
					}
					else
					{
						GridCell fixCell = GetGridCellByXY(x, y - 1);
						if (fixCell != null)
						{
							if (fixCell.Bun.Status == BunStatus.Yes)
							{
								if (fixCell.Type.Set != BunType.Empty)
								{
									BunFallColumn(x, y);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 搜索邻居 移动逻辑判断
	/// </summary>
	public void CheckTableBunLeft()
	{
		// Makes three passes over the visible rows, and each break ends only the current column's
		// scan. First pass: a Locked cell with an empty left neighbour shifts the Move cell above
		// it. Second pass: an occupied cell with an empty left neighbour either slides its row (on
		// minY, or when the lower-left cell is Locked) or shifts its column (when its lower cell
		// is Locked and the lower-left cell is empty). Third pass: an empty cell under a Locked
		// one gets WallEmptyCheck.
		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;
		//泡泡向屏幕中间靠拢、纠正顶部爆破应了POP 产生跳泡、中间
		for (int x = 0; x < curSize.columns; x++)
		{
			for (int y = minY; y < maxY; y++)
			{
				GridCell cell = GameGrid[x, y];
				if (cell.Type.Action == BunAction.Locked)
				{
					if (x - 1 >= 0)
					{
						GridCell fixCell = GameGrid[x - 1, y];
						if (fixCell.Type.Set == BunType.Empty)
						{
							if (y + 1 < maxY)
							{
								if (GameGrid[x, y + 1].Type.Action == BunAction.Move)
								{
									BunShiftColumn(GameGrid[x, y + 1]);
									break;
								}
							}
						}
					}
				}
			}
		}

		//泡泡向屏幕中间靠拢，检查空格位 向左补
		for (int x = 0; x < curSize.columns; x++)
		{
			for (int y = minY; y < maxY; y++)
			{
				GridCell cell = GameGrid[x, y];
				if (cell.Type.Set != BunType.Empty)
				{
					if (x - 1 >= 0)
					{
						GridCell fixCell = GameGrid[x - 1, y];
						if (fixCell.Type.Set == BunType.Empty)
						{
							if (y == minY)
							{
								BunLeftRow(cell);
								break;
							}
							else
							{
								GridCell bottomCell = GetGridCellByXY(x, y - 1);
								if (bottomCell != null)
								{
									if (bottomCell.Type.Action == BunAction.Locked)
									{
										GridCell fixCell2 = GetGridCellByXY(x - 1, y - 1);
										if (fixCell2 != null)
										{
											if (fixCell2.Type.Set == BunType.Empty)
											{
												BunShiftColumn(cell);
												break;
											}
										}
										if (fixCell2 != null)
										{
											if (fixCell2.Type.Action == BunAction.Locked)
											{
												BunLeftRow(cell);
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		//向右侧检查是否是空
		for (int x = 0; x < curSize.columns; x++)
		{
			for (int y = minY; y < maxY; y++)
			{
				GridCell cell = GameGrid[x, y];
				if ((cell.Type.Action == BunAction.Locked) && x - 1 >= 0)
				{
					GridCell bottomCell = GetGridCellByXY(x, y - 1);
					if (bottomCell != null)
					{
						if (bottomCell.Type.Set == BunType.Empty)
						{
							WallEmptyCheck(bottomCell);
						}
					}
				}
			}
		}
	}

	public void WallEmptyCheck(GridCell cell)
	{
		// From the cell's row down to minY, whenever the cell below row j in this column is
		// occupied, every occupied cell to the right in row j that is not Locked is shifted
		// through BunShiftColumn.
		int x = cell.x;
		int y = cell.y;

		int minY = LoadingController.curRowIndex;

		for (int j = y; j >= minY; j--)
		{
			GridCell leftCell = GetGridCellByXY(x, j - 1);
			if (leftCell != null)
			{
				if (leftCell.Type.Set != BunType.Empty)
				{
					for (int i = x + 1; i < curSize.columns; i++)
					{
						GridCell rightCell = GetGridCellByXY(i, j);
						if (rightCell != null)
						{
							if (rightCell.Type.Set != BunType.Empty)
							{
								if (rightCell.Type.Action != BunAction.Locked)
								{
									BunShiftColumn(rightCell);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 网格定位行
	/// </summary>
	/// <param name="cell"></param>
	public void BunShiftColumn(GridCell cell)
	{
		// Climbs column x from the cell's row and stops at the first Locked cell in column x or
		// x-1. Each occupied cell with an empty left neighbour has its row run moved toward x-1 by
		// LeftToMove. lockX carries over between rows, so a Locked cell found in one row caps the
		// runs of later rows.
		int x = cell.x;
		int y = cell.y;
		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;

		int setX = x - 1;
		int lockX = -1;
		for (int j = y; j < maxY; j++)
		{
			GridCell curCell = GetGridCellByXY(x - 1, j);
			if (curCell != null)
			{
				if (curCell.Type.Action == BunAction.Locked)
				{ break; }
			}
			if (curCell != null)
			{
				if (curCell.Type.Set == BunType.Empty)
				{
					GridCell moveCell = GetGridCellByXY(x, j);
					if (moveCell != null)
					{
						if (moveCell.Type.Action == BunAction.Locked)
						{ break; }
					}
					if (moveCell.Type.Set != BunType.Empty)
					{
						if (LeftToMove(moveCell, setX, ref lockX) == false)
						{
							continue;
						}
					}
				}
			}
		}
	}


	/// <summary>
	/// 网格定位行
	/// </summary>
	/// <param name="cell"></param>
	public void BunLeftRow(GridCell cell)
	{
		// Works like BunShiftColumn, but the target column comes from FindPositionToLeftX for the
		// starting cell. The climb ends as soon as LeftToMove reports the target reached or
		// blocked.
		int x = cell.x;
		int y = cell.y;
		int setX = FindPositionToLeftX(cell);

		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;

		int lockX = -1;
		for (int j = y; j < maxY; j++)
		{
			GridCell curCell = GetGridCellByXY(x - 1, j);
			if (curCell != null)
			{
				if (curCell.Type.Action == BunAction.Locked)
				{ break; }
			}
			if (curCell != null)
			{
				if (curCell.Type.Set == BunType.Empty)
				{
					GridCell moveCell = GetGridCellByXY(x, j);
					if (moveCell != null)
					{
						if (moveCell.Type.Action == BunAction.Locked)
						{ break; }
					}

					if (moveCell != null && LeftToMove(moveCell, setX, ref lockX) == false)
					{
						break;
					}
				}
			}
		}
	}


	public bool LeftToMove(GridCell cell, int posX, ref int lockX)
	{
		// Moves row y's cells from x up to lockX into columns counted from posX, swapping each
		// occupied one with the cell at posX and marking both sprites Left. posX advances for
		// empties too, so gaps keep their spacing. A lockX of -1 means the board edge. Meeting a
		// Locked cell sets lockX and returns true. Example: tiles at 3 and 4, posX 1 and 6
		// columns, so 3 moves to 1 and 4 moves to 2.
		int x = cell.x;
		int y = cell.y;

		//已经到达购位
		if (posX == x) return false;

		if (lockX == -1)
		{
			lockX = curSize.columns;
		}
		for (int i = x; i < lockX; i++)
		{
			GridCell curCell = GetGridCellByXY(i, y);
			if (curCell != null)
			{
				//遇到行为泡泡　就是停止
				if (curCell.Type.Action == BunAction.Locked)
				{
					lockX = i;
					return true;
				}
			}
			//做泡泡交互
			if (curCell != null)
			{
				if (curCell.Type.Set != BunType.Empty)
				{
					GridCell moveCell = GetGridCellByXY(posX, y);
					if (moveCell != null)
					{
						if (moveCell.Type.Action == BunAction.Locked)
						{ return false; }
					}
					if (moveCell != null)
					{
						ExchangeBunData(moveCell.Bun, curCell.Bun);
						curCell.Bun.Status = BunStatus.Left;
						moveCell.Bun.Status = BunStatus.Left;
					}
				}
			}
			posX++;
		}
		return true;
	}

	/// <summary>
	/// 网格定位列
	/// </summary>
	/// <param name="x"></param>
	/// <param name="y"></param>
	public void BunFallColumn(int x, int y)
	{
		// Collects every settled, non-empty tile above and including row y in column x, bottom to
		// top, stopping at a Locked cell. It then swaps them into consecutive rows from y, marking
		// both sides Fall. Example: y is 10 and tiles sit at rows 12 and 15, so 12 moves to 10 and
		// 15 moves to 11. Tiles are tested by sprite Type.
		int maxY = LoadingController.curRowIndex + Const.SCREEN_ROWS_COUNT;
		List<GridCell> temp = new List<GridCell>();
		for (int j = y; j < maxY; j++)
		{
			//检查到锁格子，停止逻辑动作
			if (GameGrid[x, j].Type.Action == BunAction.Locked)
			{ break; }
			//汇集上方泡泡同步下降模式
			if (GameGrid[x, j].Bun.Status == BunStatus.Yes)
			{
				if (GameGrid[x, j].Bun.Type.Set != BunType.Empty)
				{
					temp.Add(GameGrid[x, j]);
				}
			}
		}
		int posY = y;
		foreach (GridCell from in temp)
		{
			GridCell to = GetGridCellByXY(x, posY);
			ExchangeBunData(to.Bun, from.Bun);
			from.Bun.Status = BunStatus.Fall;
			to.Bun.Status = BunStatus.Fall;
			posY++;
		}
	}

	/// <summary>
	/// 游戏内置道具同屏可见杀手范围
	/// </summary>
	public GridCell ScreenTipsKiller()
	{
		// Scans columns left to right and rows from the window top down. The first Bun-effect cell
		// with Set above zero gets a Cross sprite of type Other and is returned. Only the sprite's
		// Type changes here. If nothing matches, the last cell inspected is returned.
		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;
		GridCell cell = null;
		for (int x = 0; x < curSize.columns; x++)
		{
			for (int j = maxY - 1; j >= minY; j--)
			{
				cell = GridCells[x, j];
				if (cell == null) continue;
				if (cell.Type.Set <= 0) continue;
				if (cell.Type.Effect == BunEffect.Bun)
				{
					cell.Bun.Type = new TypeSet(BunEffect.Cross, BunType.Other, BunAction.Move, 0);
					cell.Bun.Status = BunStatus.Yes;
					return cell;
				}
			}
		}
		return cell;
	}

	public GridCell GetRandomCell()
	{
		// Makes up to 31 tries at a random column 0 to 6 and row minY to minY+7, because
		// Random.Range excludes its int maximum. Each continue jumps to the loop test. When the
		// tries run out, the last pick is returned even if it is null or not a plain tile.
		int x = 0;
		int y = 0;
		int repeatCount = 30;
		int minY = LoadingController.curRowIndex;
		int maxY = LoadingController.curRowIndex + 8;
		GridCell cell = null;

		do
		{
			x = Random.Range(0, 7);
			y = Random.Range(minY, maxY);
			cell = GetGridCellByXY(x, y);

			repeatCount--;
			if (cell == null) continue;
			if (cell.Type.Set <= 0) continue;
			if (cell.Type.Effect != BunEffect.Bun) continue;
			else break;
		} while (repeatCount >= 0);
		

		return cell;
	}

	/// <summary>
	/// Adds the four orthogonal neighbours that GetNextCellByXY accepts, skipping any already in
	/// ary.
	/// </summary>
	public void GetNextCells(int x, int y, ref ArrayList ary)
	{
		GridCell fixCell = null;
		fixCell = GetNextCellByXY(x, y + 1);
		if (fixCell != null) { if (ary.Contains(fixCell) == false) ary.Add(fixCell); }
		fixCell = GetNextCellByXY(x, y - 1);
		if (fixCell != null) { if (ary.Contains(fixCell) == false) ary.Add(fixCell); }
		fixCell = GetNextCellByXY(x - 1, y);
		if (fixCell != null) { if (ary.Contains(fixCell) == false) ary.Add(fixCell); }
		fixCell = GetNextCellByXY(x + 1, y);
		if (fixCell != null) { if (ary.Contains(fixCell) == false) ary.Add(fixCell); }
	}

	public GridCell GetNextCellByXY(int x, int y)
	{
		// Accepts an in-window cell only when its sprite is settled, its action is Locked, and its
		// effect is Grass, Guid or Bug.
		int minY = LoadingController.curRowIndex;

		if (x >= 0 && y >= minY && x < curSize.columns && y < curSize.rows)
		{
			GridCell fixCell = GameGrid[x, y];
			if (fixCell.Bun.Status == BunStatus.Yes && fixCell.Type.Action == BunAction.Locked)
			{
				if ((fixCell.Type.Effect == BunEffect.Grass) ||
					(fixCell.Type.Effect == BunEffect.Guid) ||
					(fixCell.Type.Effect == BunEffect.Bug)
					)
					return fixCell;
			}
			return null;
		}
		return null;
	}

	public List<GridCell> TipsShow()
	{
		// Returns the first same-colour group of two or more tiles found from starts in columns 0
		// to 9 and rows 0 to 9. The group holds the start cell once a neighbour links back to it,
		// so an adjacent pair counts as 2. A found group is the shared CellGroup instance. With no
		// match, the last list searched is returned.
		List<GridCell> temp = new List<GridCell>();
		CellChecked.Clear();
		for (int i = 0; i < Const.REAL_COLS_COUNT; i++)
		{
			for (int j = 0; j < Const.REAL_ROWS_COUNT; j++)
			{
				temp.Clear();
				CellChecked.Clear();
				GridCell cell = GridCells[i, j];
				if (CellChecked.Contains(cell.Bun.Index)) continue;
				if (cell.Type.Set > 0)
				{
					temp = GetCellGroup(cell);
				}
				if (temp.Count >= 2)
				{
					CellChecked.Clear();
					return temp;
				}
			}
		}
		return temp;
	}


	public List<GridCell> TipsShow2(int x,int y)
	{
		// Runs the same group search for the single cell (x, y), writing debug log lines, and
		// returns its group, which may be empty.
		List<GridCell> temp = new List<GridCell>();
		CellChecked.Clear();
		temp.Clear();
		GridCell cell = GridCells[x, y];
		if (CellChecked.Contains(cell.Bun.Index)) Debug.Log("Wxist");
		if (cell.Type.Set > 0)
		{
			Debug.Log("Wxist1");
			temp = GetCellGroup(cell);
		}
		if (temp.Count >= 2)
		{
			Debug.Log("Wxist2");
			CellChecked.Clear();
			return temp;
		}
		return temp;
	}


	/// <summary>
	/// 得到 以当前 炸开点击为中心的相临点
	/// </summary>
	/// <param name="cell"></param>
	/// <returns></returns>
	public List<GridCell> GetHitCellGroup(GridCell cell)
	{
		// Clears the visited list and then floods. Unlike GetCellGroup, GetHitGroup builds a new
		// list each call, so earlier results stay intact.
		CellChecked.Clear();
		return GetHitGroup(cell);
	}

	public List<GridCell> GetHitGroup(GridCell cell)
	{
		List<GridCell> hitCells = new List<GridCell>();

		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;
		int posX = cell.x;
		int posY = cell.y;
		//水平 右侧 不处理 杀手点击
		if ((posX + 1 < curSize.columns) && !CellChecked.Contains(GridCells[posX + 1, posY].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX + 1, posY], hitCells))
			{
				hitCells.Add(GridCells[posX + 1, posY]);
			}
		}
		//水平 左侧 
		if ((posX - 1 >= 0) && !CellChecked.Contains(GridCells[posX - 1, posY].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX - 1, posY], hitCells))
			{
				hitCells.Add(GridCells[posX - 1, posY]);
			}
		}
		//垂直 上侧
		if ((posY + 1 < maxY) && !CellChecked.Contains(GridCells[posX, posY + 1].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX, posY + 1], hitCells))
			{
				hitCells.Add(GridCells[posX, posY + 1]);
			}
		}
		//垂直 下侧
		if ((posY - 1 >= minY) && !CellChecked.Contains(GridCells[posX, posY - 1].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX, posY - 1], hitCells))
			{
				hitCells.Add(GridCells[posX, posY - 1]);
			}
		}
		return hitCells;
	}

	/// <summary>
	/// 泡泡炸开时的判断
	/// </summary>
	/// <param name="cell"></param>
	public List<GridCell> GetCellGroup(GridCell cell)
	{
		CellGroup.Clear();
		int minY = LoadingController.curRowIndex;
		int maxY = minY + Const.SCREEN_ROWS_COUNT;
		int posX = cell.x;
		int posY = cell.y;
		if ((posX + 1 < curSize.columns) && !CellChecked.Contains(GridCells[posX + 1, posY].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX + 1, posY], CellGroup))
			{
				CellGroup.Add(GridCells[posX + 1, posY]);
			}
		}
		if ((posX - 1 >= 0) && !CellChecked.Contains(GridCells[posX - 1, posY].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX - 1, posY], CellGroup))
			{
				CellGroup.Add(GridCells[posX - 1, posY]);
			}
		}
		if ((posY + 1 < maxY) && !CellChecked.Contains(GridCells[posX, posY + 1].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX, posY + 1], CellGroup))
			{
				CellGroup.Add(GridCells[posX, posY + 1]);
			}
		}
		if ((posY - 1 >= minY) && !CellChecked.Contains(GridCells[posX, posY - 1].Bun.Index))
		{
			if (GetCellLinked(cell, GridCells[posX, posY - 1], CellGroup))
			{
				CellGroup.Add(GridCells[posX, posY - 1]);
			}
		}
		return CellGroup;
	}

	/// <summary>
	/// 检查元素联系点
	/// </summary>
	/// <param name="curCell"></param>
	/// <param name="linkCell"></param>
	/// <param name="temp"></param>
	/// <returns></returns>
	private bool GetCellLinked(GridCell curCell, GridCell linkCell, List<GridCell> temp)
	{
		// Marks linkCell visited before testing it, so an unsettled, non-positive or differently
		// coloured neighbour is not retried in the same search. On a colour match it recurses into
		// unvisited neighbours, which may lie above the visible window up to curSize.rows. Each
		// match is added after its own subtree, and the method returns true so the caller adds
		// linkCell. Since visits are keyed by sprite Index, two sprites sharing an Index count as
		// one.
		int posX = linkCell.x;
		int posY = linkCell.y;
		int minY = LoadingController.curRowIndex;
		CellChecked.Add(linkCell.Bun.Index);
		if (linkCell.Bun.Status != BunStatus.Yes) return false;
		if (linkCell.Type.Set <= 0) return false;
		if (curCell.Type.Set == linkCell.Type.Set)
		{
			if (posX + 1 < curSize.columns && !CellChecked.Contains(GridCells[posX + 1, posY].Bun.Index) && GetCellLinked(linkCell, GridCells[posX + 1, posY], temp))
				temp.Add(GridCells[posX + 1, posY]);
			if (posX - 1 >= 0 && !CellChecked.Contains(GridCells[posX - 1, posY].Bun.Index) && GetCellLinked(linkCell, GridCells[posX - 1, posY], temp))
				temp.Add(GridCells[posX - 1, posY]);
			if (posY + 1 < curSize.rows && !CellChecked.Contains(GridCells[posX, posY + 1].Bun.Index) && GetCellLinked(linkCell, GridCells[posX, posY + 1], temp))
				temp.Add(GridCells[posX, posY + 1]);
			if (posY - 1 >= minY && !CellChecked.Contains(GridCells[posX, posY - 1].Bun.Index) && GetCellLinked(linkCell, GridCells[posX, posY - 1], temp))
				temp.Add(GridCells[posX, posY - 1]);
			return true;
		}
		return false;
	}
}
