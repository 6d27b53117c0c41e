using UnityEngine;

/// <summary>A player's foreground state: whether the player is under the water's surface.</summary>
public class ForegroundController : MonoBehaviour
{
    /// <summary>Set by the water the player dives into and climbs out of.</summary>
    public bool IsUnderwater { get; set; }
}
