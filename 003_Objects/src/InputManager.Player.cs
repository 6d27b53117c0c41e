using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>The manager as the older panels reach it: its instance and the local player's input.</summary>
public partial class InputManager
{
    public static InputManager _instance => Instance;

    private LocalPlayerInput localPlayer;

    /// <summary>The local player's input.</summary>
    public LocalPlayerInput player => localPlayer ??= new LocalPlayerInput(this);

    /// <summary>The local player as the input sees it.</summary>
    public class LocalPlayerInput
    {
        private readonly InputManager owner;

        public LocalPlayerInput(InputManager owner) => this.owner = owner;

        /// <summary>The player's input: the manager's, else the scene's.</summary>
        public PlayerInput input => owner.playerInput != null ? owner.playerInput : owner.playerInput = Object.FindObjectOfType<PlayerInput>();
    }
}
