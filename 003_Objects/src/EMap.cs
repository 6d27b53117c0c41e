public enum EMap : byte
{
	/// <summary>
	/// None is byte.MaxValue, so it stays out of the 0 to COUNT range used by the real maps.
	/// </summary>
	None = byte.MaxValue,
	/// <summary>
	/// No particular map (styling that applies whatever the map); also out of the real maps' range.
	/// </summary>
	Random = byte.MaxValue - 1,
	/// <summary>
	/// The ship maps of the drone's sabotage (cores online); out of the real maps' range too.
	/// </summary>
	MiraHQ = byte.MaxValue - 2,
	Skeld = byte.MaxValue - 3,
	GooseChapel = 0,
	MallardManor,
	NexusColony,
	BlackSwan,
	MotherGoose,
	Lounge,
	JungleTemple,
	Basement,
	AncientSands,
	Bloodhaven,
	Eagleton,
	Carnival,
	Godzilla,
	Mall,
	Custom,
	Airship,
	Outback,
	Cabin,
	Moon,
	/// <summary>
	/// COUNT equals the number of real maps, 19, and must stay last for that to hold.
	/// </summary>
	COUNT
}
