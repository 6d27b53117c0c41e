using System;
using UnityEngine;

/// <summary>
/// The roles' helpers: their log, screen anchors, and copies of objects.
/// </summary>
public static partial class Utils
{
    public static void Log(string message) => UnityEngine.Debug.Log(message);

    /// <summary>Whether a roll of one in the number given comes up (always for 1 or less).</summary>
    public static bool RollAChance(uint oneIn) => oneIn <= 1 || UnityEngine.Random.Range(0, (int)oneIn) == 0;

    /// <summary>Where the world position shows, as an anchored position under the canvas transform.</summary>
    public static Vector2 WorldToAnchor(Transform canvas, Vector3 worldPosition)
    {
        var camera = Camera.main;
        Vector2 screen = camera != null ? (Vector2)camera.WorldToScreenPoint(worldPosition) : (Vector2)worldPosition;
        return canvas != null ? screen - (Vector2)canvas.position : screen;
    }

    /// <summary>
    /// A copy of the object under the parent at depth posZ, active or not; onCreated is called with it.
    /// </summary>
    public static GameObject CloneGameObject(GameObject source, Transform parent, float posZ = 0f, bool active = true, Action<GameObject> onCreated = null)
    {
        if (source == null) return null;
        var copy = UnityEngine.Object.Instantiate(source, parent, false);
        var position = copy.transform.localPosition;
        copy.transform.localPosition = new Vector3(position.x, position.y, posZ);
        copy.SetActive(active);
        onCreated?.Invoke(copy);
        return copy;
    }
}

/// <summary>
/// A colour as rich text writes it.
/// </summary>
public static class Color32Extensions
{
    public static string ToHex(this Color32 color) => "#" + ColorUtility.ToHtmlStringRGBA(color);
}
