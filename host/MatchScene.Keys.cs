using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using GameKey = InputManager.EInputAction_GameControls;

namespace Host
{
    /// <summary>
    /// The game controls' keys joined to their targets in the match, as the scene's player input is wired (for as long
    /// as the scene's target lives): Tab shows and hides the task list, T and H click the HUD's chat and help buttons,
    /// V mutes and unmutes the mic (the mic button's target), B deafens and undeafens (the world mic's headphones), O
    /// opens the friends panel (its button's target), L leaves the room, and - and = zoom out and in (the sandbox's
    /// HUD, held while pressed). The others reach the game
    /// elsewhere: Escape (Settings) through the input manager, M (Map) through the user input manager (the minimap),
    /// C (Ptt) read while held, E (Use) and the abilities' keys through the HUD's buttons, WASD the player.
    /// </summary>
    public static partial class MatchScene
    {
        static void BindKeys(MapManager map, GamePanelHandler panel)
        {
            Key(GameKey.Tasks, panel, panel.TaskListToggleVisibility);
            Key(GameKey.Chat, panel, () => Click(panel.chatButton));
            Key(GameKey.Help, panel, () => Click(panel.helpButton));
            Key(GameKey.Mute, panel, () => VoiceChatManager.Instance.ToggleMute());
            SpriteButton deafen = Get<SpriteButton>(System.Array.Find(map.micButtons, mic => mic is WorldMicButtonManager), "deafenButtonWorld");
            Key(GameKey.Deafen, deafen, deafen.ForceClick);
            Key(GameKey.Friends, panel, () => UnityEngine.Object.FindObjectOfType<FriendButton>()?.OpenFriendPanel());
            Key(GameKey.Leave, map, map.LeaveRoom);
            Key(GameKey.ZoomOut, map, () => Sandbox()?.ZoomOutPressed(), () => Sandbox()?.ZoomOutReleased());
            Key(GameKey.ZoomIn, map, () => Sandbox()?.ZoomInPressed(), () => Sandbox()?.ZoomInReleased());
        }

        static GameModeUI_Sandbox Sandbox() => UnityEngine.Object.FindObjectOfType<GameModeUI_Sandbox>();

        /// <summary>A click on the HUD's button, while it shows.</summary>
        static void Click(GameObject button)
        {
            if (button.activeInHierarchy)
                button.GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// The action's press (performed) calls the target (not while a text field has the keyboard: the key is typed),
        /// and its release (canceled) the other; both go once the scene's object that holds the target is gone.
        /// </summary>
        static void Key(GameKey action, UnityEngine.Object owner, System.Action pressed, System.Action released = null)
        {
            InputAction input = InputManager.HasInstance ? InputManager.I.GetInputAction(action) : null;
            if (input == null) return;
            Action<InputAction.CallbackContext> onPressed = null, onReleased = null;
            onPressed = _ =>
            {
                if (owner) { if (!InputManager.IsInputFieldFocused()) pressed(); }
                else { input.performed -= onPressed; input.canceled -= onReleased; }
            };
            onReleased = _ => { if (owner) released?.Invoke(); };
            input.performed += onPressed;
            if (released != null) input.canceled += onReleased;
        }
    }
}
