/*
 * Keeps one instantiated prefab per player and task pair as a child of this transform. The objects
 * are created and destroyed on request through a static instance that Awake sets.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;

/// <summary>The pictures of the tasks players hold, one per player and task.</summary>
public class TaskVisualiserUI : MonoBehaviour
{
    public static TaskVisualiserUI Instance { get; private set; }

    [SerializeField] private GameObject visualPrefab;

    private readonly Dictionary<(PlayableEntity, GameTask), GameObject> visuals = new Dictionary<(PlayableEntity, GameTask), GameObject>();

    private void Awake() => Instance = this;

    public void CreateTaskVisual(PlayableEntity player, GameTask task)
    {
        if (visualPrefab != null && !visuals.ContainsKey((player, task)))
            visuals[(player, task)] = Instantiate(visualPrefab, transform);
    }

    public void DestroyTaskVisual(PlayableEntity player, GameTask task)
    {
        // The pair is removed first, so it is forgotten even when Unity has already destroyed its
        // object.
        if (visuals.Remove((player, task), out GameObject visual) && visual != null)
            Destroy(visual);
    }
}
