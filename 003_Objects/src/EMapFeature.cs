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
	Airlock
}
