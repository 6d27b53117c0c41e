using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// The remote settings: their values by key; updated is raised each time new values come in.
/// </summary>
public static class FirebaseRemoteConfigManager
{
    public static readonly UnityEvent updated = new UnityEvent();

    public static readonly Dictionary<string, string> values = new Dictionary<string, string>();

    /// <summary>Takes the new values and tells the listeners.</summary>
    public static void Apply(IDictionary<string, string> newValues)
    {
        foreach (var pair in newValues)
            values[pair.Key] = pair.Value;
        updated.Invoke();
    }
}
