public enum GodzillaDestroyedBuildingType : byte
{
	GenericRubble0,
	GenericRubble1,
	GenericRubble2,
	SinkholeRubble,
	UniqueRubble0,
	UniqueRubble1,
	UniqueRubble2,
	/// <summary>A building out of the play area (shown as standing).</summary>
	OutOfBounds,
	/// <summary>
	/// Empty is 255, while the default value 0 is GenericRubble0, not Empty.
	/// </summary>
	Empty = byte.MaxValue
}
