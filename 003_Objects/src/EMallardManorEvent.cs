/// <summary>
/// Byte-sized event codes of the Mallard Manor map; no code is sent yet.
/// </summary>
public enum EMallardManorEvent : byte
{
}
