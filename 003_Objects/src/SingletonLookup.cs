using UnityEngine;

/// <summary>
/// Finds the one live instance of a scene component by type, for components that are not
/// Singleton&lt;T&gt; themselves.
/// </summary>
public static class Singleton
{
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();

    public static bool Exists<T>() where T : Object => Get<T>() != null;
}
