namespace Objects
{
    /// <summary>
    /// The store the game was started from.
    /// </summary>
    public enum EGamePlatform
    {
        Steam
    }
}
