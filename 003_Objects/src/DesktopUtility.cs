using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keyboard and mouse platforms: canvas objects take the UI selection as they show.
/// </summary>
public static class DesktopUtility
{
    public static bool IsDesktopCapable() => !Application.isMobilePlatform;

    /// <summary>
    /// Selects target when it shows; when it hides while selected, the selection goes back to
    /// fallback. onDone runs after.
    /// </summary>
    public static void CanvasInputSelection(GameObject target, GameObject fallback, bool active, Action onDone)
    {
        EventSystem eventSystem = EventSystem.current;
        if (eventSystem != null)
        {
            if (active)
                eventSystem.SetSelectedGameObject(target);
            else if (eventSystem.currentSelectedGameObject == target)
                eventSystem.SetSelectedGameObject(fallback);
        }
        onDone?.Invoke();
    }
}
