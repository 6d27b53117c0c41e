using System.Collections.Generic;

/// <summary>Null and emptiness checks that also see a destroyed engine object as null.</summary>
public static class ValidityExtensions
{
    /// <summary>True when the value is null, or an engine object that was destroyed.</summary>
    public static bool IsNullAndInvalid<T>(this T value) where T : class =>
        value is null || value is UnityEngine.Object unityObject && unityObject == null;

    /// <summary>True when the collection exists and holds at least one entry.</summary>
    public static bool IsValidArray<T>(this ICollection<T> collection) => collection != null && collection.Count > 0;
}
