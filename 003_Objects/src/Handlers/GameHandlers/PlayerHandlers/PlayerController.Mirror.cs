using System;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player as the mirror overlay drives it: the item held (0 none), whether the player is
    /// locked in place, and the virtual joystick input the overlay feeds it.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>The virtual joystick input given to the player (the latest one), told to the listeners.</summary>
        public class VirtualJoystickInput
        {
            /// <summary>The latest input.</summary>
            public JoysticClass Current { get; private set; } = new JoysticClass();

            /// <summary>Raised with each new input.</summary>
            public event Action<JoysticClass> InputChanged;

            /// <summary>The input becomes the latest one.</summary>
            public void SetInput(JoysticClass input)
            {
                Current = input ?? new JoysticClass();
                InputChanged?.Invoke(Current);
            }
        }

        /// <summary>The id of the item the player holds (0 none).</summary>
        public static int holding;

        /// <summary>Set while the player is locked in place.</summary>
        public static bool locked;

        /// <summary>The virtual joystick input the player is given.</summary>
        public VirtualJoystickInput k_Input { get; } = new VirtualJoystickInput();
    }
}
