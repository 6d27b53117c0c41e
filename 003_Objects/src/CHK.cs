/// <summary>The network event codes of the ship's systems.</summary>
public static class CHK
{
    /// <summary>A reactor button was pressed or let go (the data's byte: 0 North, 1 South).</summary>
    public const byte SYSTEM_REACTER = 151;
}
