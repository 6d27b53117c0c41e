using UnityEngine.EventSystems;

/// <summary>The ray as the event system's raycasts report it: the raycaster it was cast with, and whether it counts.</summary>
public partial class Raycast
{
    /// <summary>The raycaster the ray was cast with (none for a ray from the mouse).</summary>
    public BaseRaycaster module;

    /// <summary>Whether the ray counts as a hit.</summary>
    public bool isValid;
}
