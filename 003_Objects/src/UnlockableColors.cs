/// <summary>
/// The colour sets an outfit can be coloured from; MaxLength counts the sets before it.
/// </summary>
public enum UnlockableColors
{
    LUNA,
    BATTLE_ROYALE,
    MaxLength
}

/// <summary>
/// How many colours each colour set holds (16 in all, the colour panel's columns).
/// </summary>
public static class UnlockableColorsLength
{
    public const int LUNA = 4;
    public const int BATTLE_ROYALE = 12;
}
