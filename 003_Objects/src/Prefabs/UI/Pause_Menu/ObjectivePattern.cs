namespace Prefabs.UI.Pause_Menu
{
    /// <summary>The objective's pattern of button hints around the radial.</summary>
    public static class ObjectivePattern
    {
        /// <summary>The hints of the radial: the mouse's middle, the gamepad's south button, the grab-and-throw-down move.</summary>
        public enum RadialTypes
        {
            Q_Middle,
            ButtonSouth,
            GrabThrowDown
        }
    }
}
