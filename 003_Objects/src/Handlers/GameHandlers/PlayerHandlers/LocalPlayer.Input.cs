using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class LocalPlayer
    {
        /// <summary>The player's input (the gamepad of its place among the local players).</summary>
        public PlayerInputs input => inputs ??= new PlayerInputs(this);

        private PlayerInputs inputs;

        private static UnityEngine.AudioSource localAudio;

        /// <summary>The source for sounds only the local players hear (made on first use).</summary>
        public static UnityEngine.AudioSource GetLocalAudio()
        {
            if (localAudio == null)
            {
                var holder = new UnityEngine.GameObject("LocalAudio");
                UnityEngine.Object.DontDestroyOnLoad(holder);
                localAudio = holder.AddComponent<UnityEngine.AudioSource>();
            }
            return localAudio;
        }

        /// <summary>A local player's input.</summary>
        public class PlayerInputs
        {
            public readonly GamepadEvents Gamepad;

            public PlayerInputs(LocalPlayer player) => Gamepad = new GamepadEvents(player);
        }

        /// <summary>
        /// The player's gamepad: raised when it connects or disconnects and after each frame of input
        /// while connected, and the direction (LEFT or RIGHT) pressed on it this frame.
        /// </summary>
        public class GamepadEvents
        {
            public readonly UnityEvent onGamepadConnected = new UnityEvent();
            public readonly UnityEvent<bool> onGamepadDisconnected = new UnityEvent<bool>();
            public readonly UnityEvent onGamepadUpdate = new UnityEvent();

            private readonly LocalPlayer player;

            public GamepadEvents(LocalPlayer player)
            {
                this.player = player;
                InputSystem.onDeviceChange += OnDeviceChange;
                InputSystem.onAfterUpdate += OnAfterUpdate;
            }

            /// <summary>The player's gamepad: the one at its place among the local players.</summary>
            public Gamepad Pad
            {
                get
                {
                    int index = AllPlayers.IndexOf(player);
                    var pads = UnityEngine.InputSystem.Gamepad.all;
                    return index >= 0 && index < pads.Count ? pads[index] : index < 0 ? UnityEngine.InputSystem.Gamepad.current : null;
                }
            }

            /// <summary>"LEFT" or "RIGHT" when that way was pressed on the pad this frame; null otherwise.</summary>
            public string latestDirectionPressed
            {
                get
                {
                    Gamepad pad = Pad;
                    if (pad == null) return null;
                    if (pad.dpad.right.wasPressedThisFrame) return "RIGHT";
                    if (pad.dpad.left.wasPressedThisFrame) return "LEFT";
                    return null;
                }
            }

            private void OnDeviceChange(UnityEngine.InputSystem.InputDevice device, InputDeviceChange change)
            {
                if (!(device is Gamepad)) return;
                if (change == InputDeviceChange.Added || change == InputDeviceChange.Reconnected)
                    onGamepadConnected.Invoke();
                else if (change == InputDeviceChange.Removed || change == InputDeviceChange.Disconnected)
                    onGamepadDisconnected.Invoke(false);
            }

            private void OnAfterUpdate()
            {
                if (Pad != null)
                    onGamepadUpdate.Invoke();
            }
        }
    }
}
