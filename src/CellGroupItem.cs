/*
 * Plain data holder for a group of grid cells: its group type, a centre bun, and a cell list that
 * starts empty and can be replaced.
 */
using UnityEngine;
using System.Collections.Generic;

public class CellGroupItem
{
	private CellGroupType groupType;

	public CellGroupType GroupType {
		get {
			return groupType;
		}
		set {
			groupType = value;
		}
	}

	private SpriteBun centerBun;

	public SpriteBun CenterBun {
		get {
			return centerBun;
		}
		set {
			centerBun = value;
		}
	}

	private List<GridCell> groupList = new List<GridCell>();

	public List<GridCell> GroupList {
		get {
			return groupList;
		}
		set {
			groupList = value;
		}
	}
}
