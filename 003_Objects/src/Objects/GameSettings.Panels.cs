using UnityEngine;
using UnityEngine.InputSystem;

namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>How many props a panel may hold at once.</summary>
        public enum MultipleObjectMode
        {
            Single,
            Unlimited
        }

        /// <summary>The emergency button's cooldown in frames (60 a second), from the room's emergency cooldown (10 to 60 seconds).</summary>
        public static float ButtonCooldown => ((Instance != null ? Instance.emergencyCooldown : 5) + 1) * 10f * 60f;

        /// <summary>Whether items are held while the button is held (rather than picked up and dropped with clicks); kept in the player's prefs.</summary>
        public static bool HoldMode
        {
            get => PlayerPrefs.GetInt(nameof(HoldMode), 0) != 0;
            set => PlayerPrefs.SetInt(nameof(HoldMode), value ? 1 : 0);
        }

        /// <summary>How many props the panels hand out.</summary>
        public static MultipleObjectMode MultipleProps = MultipleObjectMode.Single;

        /// <summary>Whether the hold button is held: the mouse button of that index, or the gamepad's south button for 0.</summary>
        public bool IsHolding(int button) =>
            Input.GetMouseButton(button) || (button == 0 && Gamepad.current != null && Gamepad.current.buttonSouth.isPressed);
    }
}
