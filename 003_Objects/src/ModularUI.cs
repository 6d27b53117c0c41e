using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu's panels as a stack: opening one pushes it (or replaces the top one), closing the
/// current pops it; the panels and popups are the objects registered for their types.
/// </summary>
public static class ModularUI
{
    public enum UIType
    {
        StorePanel
    }

    public enum StackBehaviour
    {
        Push,
        Replace
    }

    private static readonly Dictionary<UIType, GameObject> panels = new Dictionary<UIType, GameObject>();
    private static readonly List<GameObject> popups = new List<GameObject>();
    private static readonly Stack<UIType> stack = new Stack<UIType>();

    public static IEnumerable<UIType> Stack => stack;

    public static void Register(UIType type, GameObject panel) => panels[type] = panel;

    public static void RegisterPopUp(GameObject popup) => popups.Add(popup);

    public static void OpenUI(UIType type, StackBehaviour behaviour)
    {
        if (behaviour == StackBehaviour.Replace && stack.Count > 0) SetActive(stack.Pop(), false);
        stack.Push(type);
        SetActive(type, true);
    }

    public static void CloseCurrent()
    {
        if (stack.Count > 0) SetActive(stack.Pop(), false);
    }

    /// <summary>Forgets the stacked panels, leaving them as they are.</summary>
    public static void ClearStack() => stack.Clear();

    /// <summary>Hides every popup; animated or not, they are hidden at once here.</summary>
    public static void CloseAllPopUps(bool animate)
    {
        foreach (GameObject popup in popups)
            if (popup != null) popup.SetActive(false);
    }

    private static void SetActive(UIType type, bool active)
    {
        if (panels.TryGetValue(type, out GameObject panel) && panel != null) panel.SetActive(active);
    }
}
