public partial class GamepadSelector
{
    /// <summary>Whether the gamepad may move onto the selector.</summary>
    public bool enableNavigation = true;
}
