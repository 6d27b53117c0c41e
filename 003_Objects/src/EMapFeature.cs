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
	Revealers,
	/// <summary>Any feature: a slot not bound to one (the carnival ride's lever waves).</summary>
	Any,
	/// <summary>
	/// The carnival rollercoaster's speeds, in order: the next speed is the value after the
	/// current one, so these stay consecutive.
	/// </summary>
	RollercoasterSpeed0,
	RollercoasterSpeed1,
	RollercoasterSpeed2,
	RollercoasterSpeed3,
	RollercoasterSpeed4,
	RollercoasterReverseSpeed1,
	RollercoasterReverseSpeed2,
	RollercoasterReverseSpeed3,
	RollercoasterReverseSpeed4,
	RollercoasterStart,
	RollercoasterStop,
	StoveOn,
	GolemStoveAboveBounce,
	GolemStoveBelowBounce,
	PopcornMaker,
	MichaelGlitch,
	SlotMachine
}
