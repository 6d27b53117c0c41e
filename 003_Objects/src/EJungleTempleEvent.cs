/// <summary>
/// Byte-sized event codes of the Jungle Temple map; no code is sent yet.
/// </summary>
public enum EJungleTempleEvent : byte
{
}
