using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's broadcasts (such as a message sent over the intercom): each new broadcast is counted
/// and told to the listeners (the map's speakers and screens).
/// </summary>
public class BroadcasterHandler : Singleton<BroadcasterHandler>
{
    /// <summary>Where a broadcast comes from.</summary>
    public enum BroadcastType
    {
        Intercom
    }

    /// <summary>Same as Instance, as the intercom writes it.</summary>
    public new static BroadcasterHandler instance => Instance;

    /// <summary>Raised with the kind of each new broadcast.</summary>
    public event Action<BroadcastType> OnBroadcast;

    private readonly Dictionary<BroadcastType, int> counts = new Dictionary<BroadcastType, int>();

    /// <summary>When the last broadcast was sent (game time), or -infinity before any.</summary>
    public float LastBroadcastTime { get; private set; } = float.NegativeInfinity;

    /// <summary>How many broadcasts of the kind were sent.</summary>
    public int GetBroadcastCount(BroadcastType type) => counts.TryGetValue(type, out int count) ? count : 0;

    /// <summary>A new broadcast of the kind is sent: it is counted and the listeners are told.</summary>
    public void NewBroadcast(BroadcastType type)
    {
        counts[type] = GetBroadcastCount(type) + 1;
        LastBroadcastTime = Time.time;
        OnBroadcast?.Invoke(type);
    }
}
