using UnityEngine;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels.Common
{
    public enum ControllerType { Mouse, Gamepad, Mobile }

    /// <summary>The game's handlers as the task panels reach them by name.</summary>
    public static class GameHandlers
    {
        public static class SettingsHandler
        {
            /// <summary>Touch on a mobile platform, else a gamepad while one is plugged in, else the mouse.</summary>
            public static ControllerType controllerType => Application.isMobilePlatform ? ControllerType.Mobile
                : Gamepad.current != null ? ControllerType.Gamepad : ControllerType.Mouse;
        }
    }

    public static class TransformExtensions
    {
        /// <summary>Finds a child by name (or path); false when there is none.</summary>
        public static bool TryFind(this Transform transform, string name, out Transform child)
        {
            child = transform.Find(name);
            return child != null;
        }
    }
}
