/*
 * Defines the main menu's gamepad shortcuts as standalone Input System actions, each with one
 * gamepad binding path, and enables or disables them together. The All array lists every action,
 * so a new action must also be added there, or Enable and Disable will skip it.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The main menu's gamepad shortcuts.
/// </summary>
public partial class InputManager
{
    /// <summary>
    /// The menu's shortcut actions, each bound to its gamepad button.
    /// </summary>
    public class MenuActions
    {
        public readonly InputAction Friends = new InputAction("Friends", InputActionType.Button, "<Gamepad>/leftShoulder");
        public readonly InputAction News = new InputAction("News", InputActionType.Button, "<Gamepad>/rightShoulder");
        /// <summary>
        /// Ads and Filters share buttonWest, and HideCode and StartGamePetOfTheWeekUp share
        /// buttonNorth; while all are enabled, one press triggers both actions of a pair.
        /// </summary>
        public readonly InputAction Ads = new InputAction("Ads", InputActionType.Button, "<Gamepad>/buttonWest");
        public readonly InputAction Filters = new InputAction("Filters", InputActionType.Button, "<Gamepad>/buttonWest");
        public readonly InputAction HideCode = new InputAction("HideCode", InputActionType.Button, "<Gamepad>/buttonNorth");
        public readonly InputAction Banner1 = new InputAction("Banner1", InputActionType.Button, "<Gamepad>/leftTrigger");
        public readonly InputAction Banner2 = new InputAction("Banner2", InputActionType.Button, "<Gamepad>/rightTrigger");
        public readonly InputAction StartGamePetOfTheWeekUp = new InputAction("StartGamePetOfTheWeekUp", InputActionType.Button, "<Gamepad>/buttonNorth");
        public readonly InputAction Discord = new InputAction("Discord", InputActionType.Button, "<Gamepad>/select");
        public readonly InputAction Language = new InputAction("Language", InputActionType.Button, "<Gamepad>/leftStickPress");
        public readonly InputAction GiftingRefresh = new InputAction("GiftingRefresh", InputActionType.Button, "<Gamepad>/rightStickPress");
        public readonly InputAction GiftingSendGift = new InputAction("GiftingSendGift", InputActionType.Button, "<Gamepad>/start");

        /// <summary>
        /// Builds a new array on every read, but it holds the same action instances each time.
        /// </summary>
        private InputAction[] All => new[] { Friends, News, Ads, Filters, HideCode, Banner1, Banner2, StartGamePetOfTheWeekUp, Discord, Language, GiftingRefresh, GiftingSendGift };

        /// <summary>
        /// The actions start disabled and fire no callbacks until this is called.
        /// </summary>
        public void Enable()
        {
            foreach (var action in All)
                action.Enable();
        }

        public void Disable()
        {
            foreach (var action in All)
                action.Disable();
        }
    }

    public readonly MenuActions menuActions = new MenuActions();
}
