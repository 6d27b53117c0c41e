using Handlers.GameHandlers;
using UnityEngine;

/// <summary>
/// Event window and pickup tuning for pickup rounds; the start and end are stored as long values.
/// </summary>
public class PickUpSpawnData : RaldeTra
{
    [Separator("Event Start/End Times", true)]
    public long eventStartDate;
    public long eventEndDate;

    [Separator("Artifacts", true)]
    public int pickupCooldownTime;
    public int activePickupCount;

    /// <summary>Whether the pickups serve the lobby tutorial: each spawn resets the tutorial's pickup mode.</summary>
    [Separator("Tutorial", true)]
    public bool TutorialMode;
}
