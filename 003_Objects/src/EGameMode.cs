public enum EGameMode : byte
{
	/// <summary>
	/// None and Tutorial sit at the top of the byte range so they stay clear of the real modes,
	/// which count up from zero.
	/// </summary>
	None = byte.MaxValue,
	Tutorial = 254,
	/// <summary>The menu's hallway, where players wait outside a match.</summary>
	MAIN_MENU_HALLWAY = 253,
	Classic = 0,
	GooseHunt,
	DineAndDash,
	TrickOrTreat,
	HangingOut,
	Draft,
	TastesLikeChicken,
	FowlPlay,
	Corruption,
	TaskFarming,
	HootAndSeek,
	Sandbox,
	Knockout,
	Disruption,
	Shutdown,
	/// <summary>The room settings' modes: the host's own, the master mode, the sizes and the special modes.</summary>
	Host,
	Master,
	Large,
	ExtraLarge,
	Reveal,
	Test,
	Forced13A,
	Chaos,
	Revival,
	Normal,
	/// <summary>The sheep and wolf mode; it spawns no pickups.</summary>
	SHEEP_WOLF,
	PropHunt,
	/// <summary>The haunted house's modes: the hunt and hide-and-seek (and their tutorials), the harvest, the expert
	/// run, and the laboratory, maths match, garden and Bloodhaven maps' modes.</summary>
	Hunt,
	TutorialHunt,
	TutorialHideSeek,
	Harvest,
	Expert,
	Laboratory,
	MathMatch,
	Garden,
	Bloodhaven,
	/// <summary>The true-lies mode: polls whose options are true or false.</summary>
	TrueLies
}
