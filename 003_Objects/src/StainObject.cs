using UnityEngine;

/// <summary>A stain of a cleaning panel: the size it is shown at.</summary>
public class StainObject : MonoBehaviour
{
    /// <summary>The stain's scale (1 is its sprite's size).</summary>
    public float scale = 1f;
}
