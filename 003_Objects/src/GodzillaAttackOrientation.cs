/// <summary>
/// Attack orientations stored as a byte and numbered 0 to 4, with Empty pinned at 255.
/// </summary>
public enum GodzillaAttackOrientation : byte
{
	TopLeftFacingRight,
	TopMiddleFacingRight,
	TopMiddleFacingLeft,
	BottomMiddleFacingRight,
	BottomMiddleFacingLeft,
	Empty = byte.MaxValue
}
