/// <summary>
/// Byte-backed authority levels in declared order, None 0 through NotLogged 5.
/// </summary>
public enum EAuthorityLevel : byte
{
	None,
	Mod,
	Developer,
	Admin,
	BetaTester,
	NotLogged
}
