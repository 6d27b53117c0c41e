namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The modifiers a room may put on a classic role. With Hiatus, the corpses a bomb leaves
    /// keep counting until they are collected.
    /// </summary>
    public enum Modifier
    {
        None,
        Hiatus
    }
}
