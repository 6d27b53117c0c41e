using System;
using UnityEngine;

/// <summary>
/// The room's emergency meeting: whether it can still be called, the time left before it can,
/// and the calls that start it for everyone or alert the other players.
/// </summary>
public class PhotonRoomController : Singleton<PhotonRoomController>
{
    /// <summary>Raised when the meeting is authorized (started for everyone).</summary>
    public event Action OnEmergencyMeetingAuthorized;

    /// <summary>Raised to alert the other players that the meeting is being called.</summary>
    public event Action OnEmergencyMeetingAlert;

    /// <summary>Whether the room's emergency meeting can still be called; cleared once it is.</summary>
    public bool EmergencyMeetingUsed = true;

    /// <summary>Seconds left before the meeting can be called.</summary>
    public float remainingTimer;

    private void Update()
    {
        if (remainingTimer > 0f)
            remainingTimer = Mathf.Max(0f, remainingTimer - Time.deltaTime);
    }

    public void AuthorizeEmergencyMeeting() => OnEmergencyMeetingAuthorized?.Invoke();

    public void EmergencyMeeting() => OnEmergencyMeetingAlert?.Invoke();
}
