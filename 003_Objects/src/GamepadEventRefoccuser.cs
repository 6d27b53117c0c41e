using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Keeps the gamepad's focus: remembers the last selectable it was given and selects it again
/// whenever nothing is selected.
/// </summary>
public class GamepadEventRefoccuser : MonoBehaviour
{
    private Selectable lastSelectable;

    public void TakeLastSelectable(Selectable selectable) => lastSelectable = selectable;

    private void Update()
    {
        if (EventSystem.current == null || EventSystem.current.currentSelectedGameObject != null) return;
        if (lastSelectable != null && lastSelectable.gameObject.activeInHierarchy)
            lastSelectable.Select();
    }
}
