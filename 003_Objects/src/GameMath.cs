using UnityEngine;

/// <summary>Random draws of the arcade games.</summary>
public static class GameMath
{
    /// <summary>A random int from min to max, both included.</summary>
    public static int GetRandomWithinRange(int min, int max) => Random.Range(min, max + 1);
}

/// <summary>Shows and hides objects.</summary>
public static class GameObjectActivationExtensions
{
    public static void Activate(this GameObject gameObject) => gameObject.SetActive(true);

    public static void Deactivate(this GameObject gameObject) => gameObject.SetActive(false);
}
