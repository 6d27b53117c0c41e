using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The panels' mouse pointer object: it follows the mouse and knows whether it is over a UI button.</summary>
public class MouseController_IO : Singleton<MouseController_IO>
{
    /// <summary>Whether the pointer is over a button (or another selectable) of the UI.</summary>
    public static bool OnUIButton { get; private set; }

    private void Update()
    {
        transform.position = Input.mousePosition;
        OnUIButton = false;

        if (EventSystem.current == null)
            return;

        var results = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = Input.mousePosition }, results);
        foreach (RaycastResult result in results)
        {
            if (result.gameObject.GetComponentInParent<Selectable>() != null)
            {
                OnUIButton = true;
                return;
            }
        }
    }
}
