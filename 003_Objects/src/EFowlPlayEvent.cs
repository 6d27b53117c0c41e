/// <summary>
/// Byte-sized event codes of the Fowl Play mode; no code is sent yet.
/// </summary>
public enum EFowlPlayEvent : byte
{
}
