using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The supply panel's station, its exit button, whether it keeps to the gamepad flow, the input
/// names it reads, and the gamepad's help: the supplies the cursor is over and the exit button it
/// selects.
/// </summary>
public partial class GrabMedicalSupplies_IO
{
    private const string _submitButton = "Submit";
    private const string _cancelButton = "Cancel";
    private const string _vertAxis = "Vertical";
    private const string _horizAxis = "Horizontal";

    [SerializeField, Tooltip("The station the panel stands at (picks the supplies' layout and the trigger)")]
    private StationIdentity stationIdentity;

    [SerializeField, Tooltip("The button that leaves the panel")]
    private Button exitButton;

    [SerializeField, Tooltip("Keep to the gamepad flow (and reset the supplies on disable) even without a gamepad")]
    private bool closeWithOnDisable;

    /// <summary>Set while the stick moved last (the gamepad places the held supply).</summary>
    private bool gamepadMove;

    /// <summary>The gamepad's help while the panel is open: it hears the gamepad, and the supplies stay out of the pointer's reach.</summary>
    private IEnumerator GamepadHelper()
    {
        yield return null;
        GamepadCursor.AddGamepadCursorListener(this);
        while (isActiveAndEnabled)
        {
            foreach (MedicalSupply supply in supplies)
                if (supply.supplyObj != null) supply.supplyObj.raycastTarget = false;
            yield return null;
        }
    }

    /// <summary>The index of the supply under the parent whose rect holds the point; -1 when none does.</summary>
    private static int CheckButtonPosition(Vector3 point, RectTransform parent, MedicalSupply[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            Image image = list[i].supplyObj;
            if (image == null || (parent != null && !image.rectTransform.IsChildOf(parent))) continue;
            if (RectTransformUtility.RectangleContainsScreenPoint(image.rectTransform, point, null)) return i;
        }

        return -1;
    }

    /// <summary>The button becomes the gamepad's selected object.</summary>
    private static void SelectGamepadButton(Button button)
    {
        if (button != null && EventSystem.current != null && EventSystem.current.currentSelectedGameObject != button.gameObject)
            EventSystem.current.SetSelectedGameObject(button.gameObject);
    }
}
