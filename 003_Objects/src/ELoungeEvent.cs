/// <summary>
/// Byte-sized event codes of the lounge map; the lounge receives none it handles yet.
/// </summary>
public enum ELoungeEvent : byte
{
}
