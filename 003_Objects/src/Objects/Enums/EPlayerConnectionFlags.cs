namespace Objects.Enums
{
    /// <summary>How data is sent to the players of a connection.</summary>
    public enum EPlayerConnectionFlags
    {
        Unreliable,
        Reliable
    }
}
