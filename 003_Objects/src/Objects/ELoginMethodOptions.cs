namespace Objects
{
    /// <summary>
    /// The ways a player signs in; the main manager passes the matching platform's credentials to Photon.
    /// </summary>
    public enum ELoginMethodOptions
    {
        Android,
        Apple,
        PC,
        Google,
        Game_Center
    }
}
