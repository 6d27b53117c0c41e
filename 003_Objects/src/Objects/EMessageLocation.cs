namespace Objects
{
    /// <summary>
    /// Where a broadcast message is shown: in the menu, on the loading screen, or on its own panel.
    /// </summary>
    public enum EMessageLocation
    {
        Menu,
        LoadingScreen,
        Separate
    }
}
