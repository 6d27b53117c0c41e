using UnityEngine.InputSystem;

namespace Data
{
    public partial class MenuController
    {
        /// <summary>The gameplay actions of the gamepad: the left stick's sideways (MoveX) and up-down (MoveY) axes.</summary>
        public class GameplayActions
        {
            public readonly InputAction MoveX = new InputAction("MoveX", InputActionType.Value, "<Gamepad>/leftStick/x");
            public readonly InputAction MoveY = new InputAction("MoveY", InputActionType.Value, "<Gamepad>/leftStick/y");

            public void Enable()
            {
                MoveX.Enable();
                MoveY.Enable();
            }
        }

        /// <summary>The gamepad's action maps.</summary>
        public class GamepadActions
        {
            public readonly GameplayActions Gameplay = new GameplayActions();
        }

        private GamepadActions gamepadInputActions;

        /// <summary>The gamepad's actions, enabled the first time they are asked for.</summary>
        public GamepadActions GamepadInputActions
        {
            get
            {
                if (gamepadInputActions == null)
                {
                    gamepadInputActions = new GamepadActions();
                    gamepadInputActions.Gameplay.Enable();
                }
                return gamepadInputActions;
            }
        }
    }
}
