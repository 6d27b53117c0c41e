using System;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panel under the gamepad: whether it was opened with the gamepad, the cursor's update event, the gamepad's
/// hints, and the item the gamepad carries (its icon).
/// </summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>Raised each frame the panel updates the gamepad's cursor.</summary>
    public class GamepadCursorEvents
    {
        public event Action GamepadCursorUpdated;

        public void OnGamepadCursorUpdated() => GamepadCursorUpdated?.Invoke();
    }

    private GamepadCursorEvents cursorEvents;

    /// <summary>The panel's cursor events.</summary>
    protected GamepadCursorEvents CursorEvents => cursorEvents ??= new GamepadCursorEvents();

    /// <summary>The gamepad is the controller in use (the panel was opened with it).</summary>
    protected bool launchedFromGamepad => InputManager.GetInputScheme() == InputManager.EInputScheme.Gamepad;

    /// <summary>The gamepad's cursor goes onto the item the gamepad carries.</summary>
    protected void OnGamepadMovePanel()
    {
        foreach (DraggableItem item in draggableItems)
            if (item != null && item.heldByGamepad && item.icon != null && GamepadCursor._instance != null)
                GamepadCursor._instance.ClampCursor(item.icon.rectTransform.localPosition, Vector2.zero);
    }

    /// <summary>The gamepad's hints go away.</summary>
    protected void DropDownForHints() => GamepadHints._instance.HideAll();

    /// <summary>The gamepad's pickup is refused: it carries nothing, and the confirm hint shows again.</summary>
    protected void OnGamepadPickupInvalid()
    {
        foreach (DraggableItem item in draggableItems)
            if (item != null)
                item.heldByGamepad = false;
        GamepadHints._instance.EnableHintsImmediately(true, GamepadHints.HintType.Confirm);
    }

    public partial class DraggableItem
    {
        /// <summary>The image of the object picked up.</summary>
        public Image icon;

        /// <summary>The gamepad picked the item up (it follows the gamepad's cursor).</summary>
        public bool heldByGamepad;
    }
}
