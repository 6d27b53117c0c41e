using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics events, kept in order.
/// </summary>
public class Analytics : Singleton<Analytics>
{
    public readonly List<string> events = new List<string>();

    /// <summary>A god chant started, for the task named.</summary>
    public void GodChant(string taskName) => Record("god_chant:" + taskName);

    private void Record(string analyticsEvent)
    {
        events.Add(analyticsEvent);
        Debug.Log("[Analytics] " + analyticsEvent);
    }
}
