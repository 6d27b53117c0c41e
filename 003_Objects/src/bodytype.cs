/// <summary>
/// Fits in one byte, and explicit values keep each number fixed if names are reordered.
/// </summary>
public enum BodyType : byte
{
	NoBody = 0,
	Body = 1,
	InvisibleBody = 2,
	LakeBodyLeft = 3,
	LakeBodyRight = 4,
	Furnace = 5,
	Space = 6,
	Closet = 7,
	Squashed = 8,
	Tiger = 9,
	Sinkhole = 10,
	Explosion = 11,
	Unknown = 12,
	FallOfBridge = 13,
	/// <summary>A stand-in body (tutorials): it keeps one sprite and cannot be dragged.</summary>
	DUMMY = 14
}
