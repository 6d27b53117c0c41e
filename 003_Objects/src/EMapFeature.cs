public enum EMapFeature : byte
{
	/// <summary>
	/// None is zero, so it is the default value.
	/// </summary>
	None,
	Godzilla,
	Rollercoaster,
	Teleporter,
	DayAndNight,
	Sandstorm,
	PassageWays,
	Fog,
	RoseDoor,
	Shuttle,
	Airlock,
	/// <summary>Buildings that can be destroyed (and rebuilt in the sandbox).</summary>
	DestroyableBuildings,
	/// <summary>Revealers that show hidden players.</summary>
	Revealers
}
