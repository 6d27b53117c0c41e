/*
 * Turns the input-device manager's change notifications into a parameterless static event, hooking
 * the manager once on the first subscription.
 */
using System;

namespace Handlers.CommonHandlers
{
    public partial class KeybindHandler
    {
        private static Action controllerInputUpdated;
        private static bool watchingDevices;

        /// <summary>Raised when the player's controller input changes (keyboard and mouse, or gamepad).</summary>
        public static event Action OnControllerInputUpdated
        {
            add
            {
                if (!watchingDevices)
                {
                    watchingDevices = true;
                    // The hook is never removed. The lambda reads controllerInputUpdated when it
                    // fires, so later subscribers are included and an empty list raises nothing.
                    InputDeviceManager.OnInputDeviceChanged += _ => controllerInputUpdated?.Invoke();
                }
                controllerInputUpdated += value;
            }
            remove => controllerInputUpdated -= value;
        }
    }
}
