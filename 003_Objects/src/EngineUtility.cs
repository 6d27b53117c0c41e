using UnityEngine;

/// <summary>Engine helpers for code that doesn't hold the behaviour a coroutine runs on.</summary>
public static class EngineUtility
{
    /// <summary>Stops the coroutine on whichever behaviour runs it; nothing for none.</summary>
    public static void StopCoroutine(Coroutine routine)
    {
        if (routine == null)
            return;

        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>(true))
            behaviour.StopCoroutine(routine);
    }
}
