using System.Reflection;
using UnityEngine;

/// <summary>
/// The one live instance of T: a scene object found by type, or the type's own static Instance for a
/// plain class. The lookup runs again once the found object is destroyed.
/// </summary>
public static class SingletonComponent<T> where T : class
{
    private static T found;

    public static T instance
    {
        get
        {
            if (found is Object unityObject ? unityObject == null : found == null)
                found = typeof(Object).IsAssignableFrom(typeof(T))
                    ? Object.FindObjectOfType(typeof(T)) as T
                    : typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as T;
            return found;
        }
    }
}
