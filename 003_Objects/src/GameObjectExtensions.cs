using System.Reflection;
using UnityEngine;

/// <summary>
/// Component helpers on game objects.
/// </summary>
public static class GameObjectExtensions
{
    /// <summary>
    /// Adds a T to the object when it has none, then sets the component's own fields (those its
    /// script declares) to the given values'; answers the component.
    /// </summary>
    public static T AddOrSetComponent<T>(this GameObject gameObject, T values) where T : MonoBehaviour
    {
        T component = gameObject.GetComponent<T>();
        if (component == null)
            component = gameObject.AddComponent<T>();
        for (System.Type type = typeof(T); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                field.SetValue(component, field.GetValue(values));
        return component;
    }
}
