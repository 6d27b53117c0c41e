using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Extensions
{
    /// <summary>Destroys the object's component of the type, if it has one.</summary>
    public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component != null)
            UnityEngine.Object.Destroy(component);
    }

    /// <summary>The first item the match (given its index and the item) holds for; default when none.</summary>
    public static T GetByIndex<T>(this List<T> list, Func<int, T, bool> match)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (match(i, list[i]))
                return list[i];
        }
        return default;
    }
}
