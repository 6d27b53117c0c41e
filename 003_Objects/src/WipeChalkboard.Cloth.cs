using UnityEngine;

public partial class WipeChalkboard
{
    /// <summary>Whether the panel opens with the cloth in hand.</summary>
    [SerializeField] private bool startedWithClothItem;

    /// <summary>The close button's gamepad selectable.</summary>
    [SerializeField] private GamepadCursorSelectable closeButton;
}
