namespace Objects
{
    /// <summary>
    /// Kinds of unlockable a player equips.
    /// </summary>
    public enum EUnlockables
    {
        Username
    }
}
