using Handlers.GameHandlers;
using UnityEngine;

/// <summary>The dead bodies on the map: drawn on one sorting layer.</summary>
public class CorpsePool
{
    public string SortingLayer { get; private set; } = "Default";

    /// <summary>Draws every body on the sorting layer from now on.</summary>
    public void ReloadConfiguration(string sortingLayer)
    {
        SortingLayer = sortingLayer;
        foreach (var body in Object.FindObjectsOfType<BodyHandler>())
            foreach (var spriteRenderer in body.GetComponentsInChildren<SpriteRenderer>(true))
                spriteRenderer.sortingLayerName = sortingLayer;
    }
}
