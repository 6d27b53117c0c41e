using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine.InputSystem;

namespace Assets.Scripts
{
    /// <summary>
    /// What the vents and the shuttle read every frame: the local player and the client's vent
    /// controls.
    /// </summary>
    public static class CachedArrays
    {
        public static LocalPlayer LocalPlayer => LocalPlayer.Instance;

        public static readonly VentControls ClientSettings = new VentControls();
    }

    /// <summary>
    /// Whether the vent arrows are chosen with the left stick, and the stick's axes.
    /// </summary>
    public class VentControls
    {
        public bool EnableLstickVentRotation;

        public float LStickVentAxisX => Gamepad.current != null ? Gamepad.current.leftStick.ReadValue().x : 0f;

        public float LStickVentAxisY => Gamepad.current != null ? Gamepad.current.leftStick.ReadValue().y : 0f;
    }
}
