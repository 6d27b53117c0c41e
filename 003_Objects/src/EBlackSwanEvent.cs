/// <summary>
/// Byte-sized event codes of the Black Swan map; no code is sent yet.
/// </summary>
public enum EBlackSwanEvent : byte
{
}
