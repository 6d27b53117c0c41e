/// <summary>
/// The values of AudioTypes that CheckForForgeries.cs, CuckooSmashEgg_IO.cs name.
/// </summary>
public enum AudioTypes
{
    CUCKOO,
    SFX,
    VOICE,
    MENU,
    UI
}
