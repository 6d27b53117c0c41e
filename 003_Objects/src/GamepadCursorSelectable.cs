using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// An item a gamepad can select in a panel: up/right/down/left are the items the d-pad moves to from
/// it (null: none that way); the south button clicks the selected item.
/// </summary>
public class GamepadCursorSelectable : MonoBehaviour
{
    public GamepadCursorSelectable up;
    public GamepadCursorSelectable right;
    public GamepadCursorSelectable down;
    public GamepadCursorSelectable left;

    /// <summary>Whether the gamepad's selection is on this item.</summary>
    public bool IsSelected { get; private set; }

    /// <summary>Called by the controller when the selection comes to or leaves this item.</summary>
    public void SetSelected(bool selected)
    {
        IsSelected = selected;
        if (selected && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(gameObject);
    }

    private void Update()
    {
        Gamepad gamepad = Gamepad.current;
        if (!IsSelected || gamepad == null)
            return;

        GamepadCursorSelectable next =
            gamepad.dpad.up.wasPressedThisFrame ? up :
            gamepad.dpad.right.wasPressedThisFrame ? right :
            gamepad.dpad.down.wasPressedThisFrame ? down :
            gamepad.dpad.left.wasPressedThisFrame ? left : null;

        if (next != null && next.isActiveAndEnabled)
        {
            GamepadCursorController.Instance.SwitchSelection(next);
            return;
        }

        if (gamepad.buttonSouth.wasPressedThisFrame)
            ExecuteEvents.Execute(gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    private void OnDisable()
    {
        if (IsSelected)
            GamepadCursorController.Instance.SwitchSelection(null);
    }
}
