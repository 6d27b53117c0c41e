using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Records the menu's navigation: the button last selected, and selects a control now or on the
/// next frame.
/// </summary>
public class MenuNavRecorder : Singleton<MenuNavRecorder>
{
    public GameObject lastSelectedButton;

    private GameObject selectNextFrame;

    public void ClickNewSelectable(GameObject selectable)
    {
        lastSelectedButton = selectable;
        if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(selectable);
    }

    /// <summary>Selects the control on the next frame (once the menu has settled).</summary>
    public void LateNav(GameObject selectable) => selectNextFrame = selectable;

    private void LateUpdate()
    {
        if (selectNextFrame == null) return;
        ClickNewSelectable(selectNextFrame);
        selectNextFrame = null;
    }
}
