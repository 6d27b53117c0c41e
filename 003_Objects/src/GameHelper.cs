using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>Scene helpers: finding objects by name, walking children, and the UI selection.</summary>
public static class GameHelper
{
    /// <summary>Makes the object the event system's selected one.</summary>
    public static void SetSelectedGameObject(GameObject gameObject)
    {
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(gameObject);
    }

    /// <summary>The active scene object of the name, or null.</summary>
    public static GameObject GetGameObjectFromName(string name) => GameObject.Find(name);

    /// <summary>
    /// The object of the name among the object's parents (itself first), else among its children;
    /// the object itself when none is so named.
    /// </summary>
    public static GameObject GetParentOfName(GameObject gameObject, string name)
    {
        for (Transform t = gameObject.transform; t != null; t = t.parent)
            if (t.name == name)
                return t.gameObject;
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
            if (child.name == name)
                return child.gameObject;
        return gameObject;
    }

    /// <summary>Runs the action on every child of the transform, and on their children in turn.</summary>
    public static void IterateChildren(Transform parent, Action<Transform> action)
    {
        foreach (Transform child in parent)
        {
            action(child);
            IterateChildren(child, action);
        }
    }
}
