/// <summary>
/// Byte-backed map layers; Default is an alias for Normal (0) and Basement is an alias for
/// Underground (1).
/// </summary>
public enum EMapDimension : byte
{
	Normal,
	Underground,
	Attic,
	Default = Normal,
	Basement = Underground
}
