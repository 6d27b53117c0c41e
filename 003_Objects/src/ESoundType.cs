/// <summary>
/// Byte-backed enum with two values, where SFX is 0 and UI is 1.
/// </summary>
public enum ESoundType : byte
{
    SFX,
    UI
}
