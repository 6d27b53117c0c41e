public partial class GamepadNavHelper
{
    /// <summary>Whether the gamepad may move through the helper's elements.</summary>
    public bool enableNavigation = true;
}
