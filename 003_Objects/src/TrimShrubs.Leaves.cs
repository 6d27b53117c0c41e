using System.Collections.Generic;
using UnityEngine;

/// <summary>Where each leaf of the shrub starts.</summary>
public partial class TrimShrubs
{
    private readonly Dictionary<int, Vector3> leafStartPositions = new Dictionary<int, Vector3>();

    /// <summary>The local position leaf i starts at: where it was the first time this was asked for.</summary>
    private Vector3 GetLeafStartPosition(int i)
    {
        if (!leafStartPositions.TryGetValue(i, out Vector3 position))
            leafStartPositions[i] = position = leaves[i].transform.localPosition;
        return position;
    }
}
