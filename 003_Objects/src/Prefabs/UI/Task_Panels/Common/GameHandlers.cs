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

        public static class CommonHandler
        {
            /// <summary>The splash played when a panel of drops opens (the resources' "MagicSplash" clip).</summary>
            public static AudioClip magicSplashClip => Resources.Load<AudioClip>("MagicSplash");
        }

        public static class InputHandler
        {
            /// <summary>The kind of control used now.</summary>
            public static ControllerType controllerType => SettingsHandler.controllerType;

            /// <summary>The pointer's position: the first touch's while touching, else the mouse's.</summary>
            public static Vector3 MouseInputPosition() => global::GameInput.GetTouchPosition();
        }

        public static class PlayerHandler
        {
            /// <summary>The players playing on this machine.</summary>
            public static System.Collections.Generic.List<Handlers.GameHandlers.PlayerHandlers.LocalPlayer> LocalPlayers =>
                Handlers.GameHandlers.PlayerHandlers.LocalPlayer.AllPlayers;

            /// <summary>Whether the game runs in the editor, testing a build on the desktop.</summary>
            public static bool TestingOnDesktop => Application.isEditor;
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
