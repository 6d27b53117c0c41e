using System;
using System.Collections.Generic;

/// <summary>
/// Helpers over an enum's values: a random value, and the values a set of names stand for.
/// </summary>
public static class EnumHelper
{
    /// <summary>
    /// A random value of T. With includeLast false the last value is left out (the count value a
    /// set ends with: Max, MaxLength, Other).
    /// </summary>
    public static T GetRandomEnum<T>(bool includeLast) where T : struct, Enum
    {
        T[] values = (T[])Enum.GetValues(typeof(T));
        int count = includeLast || values.Length < 2 ? values.Length : values.Length - 1;
        return values[UnityEngine.Random.Range(0, count)];
    }

    /// <summary>The values the names stand for, in their order; a name that is no value of T is skipped.</summary>
    public static T[] ConvertArrayToEnum<T>(string[] names) where T : struct, Enum
    {
        List<T> values = new List<T>();
        foreach (string name in names)
        {
            if (Enum.TryParse(name, out T value) && Enum.IsDefined(typeof(T), value))
                values.Add(value);
        }
        return values.ToArray();
    }
}
