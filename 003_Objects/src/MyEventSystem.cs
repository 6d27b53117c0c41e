using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

/// <summary>
/// The menus' event system and the input actions its menus use.
/// </summary>
public class MyEventSystem : Singleton<MyEventSystem>
{
    public InputActionAsset menuControlsAsset;

    public EventSystem eventSystem => EventSystem.current;

    protected override void Awake()
    {
        base.Awake();
        if (menuControlsAsset == null)
            menuControlsAsset = ScriptableObject.CreateInstance<InputActionAsset>();
    }
}
