namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player's movement as a ride (the shuttle) takes it over: whether it can move, whether
    /// it is petting, and its input handlers.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>An input handler of the player's body: on or off, and whether it takes the mobile joystick.</summary>
        public class InputSwitch
        {
            public bool enabled = true;
            public bool isMobileJoystickEnable = true;
        }

        /// <summary>The player's physics: the input handler of the living body and of the ghost.</summary>
        public class Physics
        {
            public readonly InputSwitch inputHandler = new InputSwitch();
            public readonly InputSwitch ghostInput = new InputSwitch();
        }

        public readonly Physics PlayerPhysics = new Physics();

        /// <summary>Whether the player moves by its input: its living body's input handler is on (a ride turns it off and on).</summary>
        public bool moveable
        {
            get => PlayerPhysics.inputHandler.enabled;
            set => PlayerPhysics.inputHandler.enabled = value;
        }

        /// <summary>Whether the player is petting (its pet holds it in place).</summary>
        public bool petting;
    }
}
