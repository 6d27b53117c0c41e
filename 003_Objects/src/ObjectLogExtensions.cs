using System.Collections;
using System.Linq;
using UnityEngine;

public static class ObjectLogExtensions
{
    /// <summary>Writes the value to the console (a list, item by item).</summary>
    public static void Log<T>(this T value)
    {
        if (value is IEnumerable items && !(value is string))
            Debug.Log($"{typeof(T).Name}: [{string.Join(", ", items.Cast<object>())}]");
        else
            Debug.Log(value);
    }
}
