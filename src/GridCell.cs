/*
 * Pairs one grid position with the frame and bun placed there and a TypeSet; frame and bun stay
 * null until assigned.
 */
using UnityEngine;

/* GridCell 結合bun frame 資訊
 * 
 * 
 */
public class GridCell {

	SpriteBunFrame frame=null;
	SpriteBun bun=null;

	public int x = -1;
	public int y = -1;
	
	TypeSet type = new TypeSet(BunEffect.Bun, BunType.Other, BunAction.Locked, 0);
	
	public GridCell (int nx, int ny) {
		x = nx;
		y = ny;
	}
	

	public override bool Equals (object obj){
		GridCell cell = (GridCell)obj;
		// GridCell has no == overload, so this is a reference comparison: two cells with the same
		// x and y are still unequal. GetHashCode stays on the base to match it.
		if ( this == cell){
			return true;
		}
		return  false;
	}
	
	
	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
	
	public SpriteBunFrame Frame {
		get {
			return this.frame;
		}
		set {
			frame = value;
		}
	}	
	
	public SpriteBun Bun {
		get {
			return this.bun;
		}
		set {
			bun = value;
		}
	}	
	
	public TypeSet Type {
		get {
			return type;
		}
		set {
			type = value;
		}
	}
	
}
