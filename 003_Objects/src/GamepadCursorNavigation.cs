using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Moves the gamepad's selection through the buttons under this object, by index: the button at
/// the current index is the one selected.
/// </summary>
public class GamepadCursorNavigation : MonoBehaviour
{
    /// <summary>The index of the selected button among the buttons under the object.</summary>
    public int currentButtonIndex;

    /// <summary>The buttons under the object, in hierarchy order.</summary>
    public Button[] Buttons => GetComponentsInChildren<Button>();

    /// <summary>The button at the current index (kept in range) becomes the selected object.</summary>
    public void SelectButtonObject()
    {
        Button[] buttons = Buttons;
        if (buttons.Length == 0 || EventSystem.current == null) return;
        currentButtonIndex = Mathf.Clamp(currentButtonIndex, 0, buttons.Length - 1);
        EventSystem.current.SetSelectedGameObject(buttons[currentButtonIndex].gameObject);
    }
}
