using Managers;
using UnityEngine;
using UnityEngine.InputSystem;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>The menu's panels that its screens open, and the input manager with its player input.</summary>
    public static partial class FirstScene
    {
        static partial void BuildMenuPanels(scr_MenuManager menus, MainManager manager)
        {
            GameObject inputObject = Root("InputManager");
            PlayerInput playerInput = inputObject.AddComponent<PlayerInput>();
            playerInput.actions = StartSettings.InputActions();
            InputManager input = inputObject.AddComponent<InputManager>();
            input.playerInput = playerInput;
            StartSettings.Apply(input);
        }
    }
}
