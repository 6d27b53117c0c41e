namespace Objects
{
    /// <summary>
    /// A rebindable action; its values follow InputManager.EInputAction_GameControls, which callers cast to it.
    /// </summary>
    public enum Keybind
    {
    }
}
