using System.Collections.Generic;
using UnityEngine;

/// <summary>The task boxes shown beside the task panels: where each task group's box sits and how large it is.</summary>
public class TaskIndicator
{
    private readonly Dictionary<string, Vector2> boxSizes = new();

    /// <summary>Places the group's task box at the size given.</summary>
    public void TaskBoxPlacement(string groupName, Vector2 size) => boxSizes[groupName ?? string.Empty] = size;

    /// <summary>The size the group's box was placed at (zero when never placed).</summary>
    public Vector2 GetBoxSize(string groupName) => boxSizes.TryGetValue(groupName ?? string.Empty, out Vector2 size) ? size : Vector2.zero;
}
