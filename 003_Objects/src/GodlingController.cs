using UnityEngine;

/// <summary>A godling's state as the map's water reads it.</summary>
public class GodlingController : MonoBehaviour
{
    /// <summary>Set by the water the godling dives into and climbs out of.</summary>
    public bool IsUnderwater { get; set; }
}
