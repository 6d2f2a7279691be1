// The game's own enums and small types that the other scripts use.

/// <summary>
/// A tile's colour. Empty is 0, the default of a TypeSet; Other (locked pieces and effects) is
/// below 0, so `Set &lt;= 0` skips every non-colour; Bun shares Empty's value, so `Set &gt; Bun`
/// holds for the six colours alone. The colours run 1..6 in Const.BunTypeList's order, and
/// ToString gives the sprite names' middle part ("bun_empty", "bun_red").
/// </summary>
public enum BunType
{
	Empty = 0,
	Other = -1,
	Bun = 0,
	Blue = 1,
	Green = 2,
	Orange = 3,
	Purple = 4,
	Red = 5,
	Yellow = 6
}

public enum BunEffect
{
	Bun,
	Score,
	Step,
	Bomb,
	Cross,
	Colour,
	Push,
	Wall,
	Grass,
	Guid,
	Bug,
	Cage,
	Wood,
	Counter,
	Pet
}

public enum BunAction
{
	Move,
	Locked
}

public enum BunStatus
{
	Born,
	Yes,
	Empty,
	Unlock,
	Skin,
	Decrease,
	Bug,
	Reborn,
	Reborning,
	Reborned,
	Die,
	Dieing,
	Died,
	Fall,
	Falling,
	Falled,
	Left,
	Lefting,
	Lefed,
	Moving
}

public enum PlayStatus
{
	Loading,
	Play,
	Waiting,
	Next,
	Retry,
	Failed,
	Pause,
	Start
}

public enum ScreenAspectRatio
{
	AR_Unknown,
	AR_16_9_854x480_960x540_1280x720_1920x1080_1024x576,
	AR_16_9_1024x600,
	AR_16_10_1920x1200,
	AR_3_2_480x320_960x640,
	AR_4_3_640x480_1024x768,
	AR_5_4_1280x1024,
	AR_5_3_800x480
}

public enum CellGroupType
{
	None
}

/// <summary>
/// The level's goal; LoadingController keeps one, the board sets none.
/// </summary>
public class Target
{
}

/// <summary>
/// A tool the player owns: its PlayerPrefs key and the effect it gives.
/// </summary>
public class EffectTool
{
	public string toolName;
	public BunEffect Effect;
}
