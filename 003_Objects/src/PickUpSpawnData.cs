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
}
