/// <summary>
/// Byte-backed helium levels; Helium2 is an alias for Clown, so both equal 2.
/// </summary>
public enum EHeliumLevels : byte
{
	None,
	Normal,
	Clown,
	Helium2 = Clown,
	Floating,
	RolePowerManipulated
}
