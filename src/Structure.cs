/*
 * Defines small value types: TypeSet gives a cell's effect, colour, action and count; TargetValue
 * pairs an effect and colour with total and remaining amounts; GameSizeItem gives board
 * dimensions, grid width, tile scale and colour count; GameStatus bundles level progress, stars
 * and score. They are structs, so each assignment or property read yields a copy, and changing
 * that copy leaves the stored value untouched.
 */
using System;

public struct TypeSet
{
	public BunEffect Effect;
	public BunType Set;
	public BunAction Action;
	public int Count;

	public TypeSet(BunEffect e,BunType t, BunAction a,int c)
	{
        Action = a;
        Effect = e;
		Set = t;
		Count = c;
	}
}

public struct TargetValue
{
	public BunEffect Effect;
	public BunType Type;
	public int Total;
    public int Rest;
	
	public TargetValue(BunEffect e, BunType t, int c,int r)
	{
		Effect = e;
		Type = t;
		Total = c;
		Rest = r;
	}
}

public struct GameSizeItem
{
	public int columns;
	public int rows;
	public float gridWidth;
	public float bunScale;
	public int bunTypeCount;

	public GameSizeItem(int c, int r, float g, float s,int t)
	{
		columns = c;
		rows = r;
		gridWidth = g;
		bunScale = s;
		bunTypeCount = t;
	}
}

public struct GameStatus
{
	public int difficulty;
	public int stars;
	public int totalLevel;
	public int currentLevel;
	public ulong totalScore;
	public PlayStatus playStatus;

	public GameStatus(int d, int s, int tl, int cl, ulong ts, PlayStatus ps)
	{
		difficulty = d;
		stars = s;
		totalLevel = tl;
		currentLevel = cl;
		totalScore = ts;
		playStatus = ps;
	}
}
