using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The menu container the gamepad navigates in, and its selection.</summary>
public class GamepadUiNavigation : Singleton<GamepadUiNavigation>
{
    /// <summary>The container being navigated, or null.</summary>
    public GameObject ActiveContainer { get; private set; }

    /// <summary>The gamepad now navigates in the container.</summary>
    public void SetContainerActive(GameObject container)
    {
        ActiveContainer = container;
    }

    /// <summary>Nothing is selected and no container is navigated any more.</summary>
    public void Deselect()
    {
        ActiveContainer = null;
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(null);
    }
}
