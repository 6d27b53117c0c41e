/// <summary>
/// Byte-backed morph states, from NotMorphed at 0 to Raven at 8.
/// </summary>
public enum EMorphType : byte
{
	NotMorphed,
	MorphedIntoPlayer,
	RemotePlayer,
	Bot,
	Host,
	LocalPlayer,
	NotSet,
	Wolf,
	Raven
}
