using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Small helpers the settings panels use on engine objects and sorted lists.</summary>
public static class SettingsUIExtensions
{
    public static void SetInteractable(this Selectable selectable, bool interactable) => selectable.interactable = interactable;

    /// <summary>The transform's direct children.</summary>
    public static IEnumerable<Transform> Children(this Transform transform)
    {
        for (int i = 0; i < transform.childCount; i++)
            yield return transform.GetChild(i);
    }

    /// <summary>The image takes the colour but keeps its own alpha.</summary>
    public static void SetImageKeepAlpha(this Image image, Color color) => image.color = new Color(color.r, color.g, color.b, image.color.a);

    /// <summary>The object's descendant at the depth (1: a child) that has a T, or none.</summary>
    public static GameObject FindChildWithComponent<T>(this GameObject gameObject, int depth) where T : Component
    {
        IEnumerable<Transform> level = new[] { gameObject.transform };
        for (int i = 0; i < depth; i++)
            level = level.SelectMany(t => t.Children());
        return level.FirstOrDefault(t => t.GetComponent<T>() != null)?.gameObject;
    }

    /// <summary>Whether the items hold the item (searched as a sorted list).</summary>
    public static bool BinaryContains<T>(this IEnumerable<T> items, T item)
    {
        var sorted = items.OrderBy(x => x, Comparer<T>.Default).ToList();
        return sorted.BinarySearch(item) >= 0;
    }
}
