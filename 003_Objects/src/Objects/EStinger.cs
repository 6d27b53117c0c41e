namespace Objects
{
    /// <summary>
    /// Stinger ids of the tournament rewards; each side's tiers run cup, emperor, tournament, then the cup stingers.
    /// </summary>
    public enum EStinger
    {
        Duck_Cup,
        Duck_Emperor,
        Duck_Tournament,
        Cup_Duck,
        Goose_Cup,
        Goose_Emperor,
        Goose_Tournament,
        Cup_Goose
    }
}
