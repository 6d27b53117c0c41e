using System;
using System.Collections.Generic;

/// <summary>The bubbles (watched entries) the panels add, by the thing they watch.</summary>
public enum RadioButton
{
    Current_Player_Position
}

/// <summary>
/// Watches entries each frame: an entry's action runs once its condition holds, and the entry goes.
/// A newer entry under the same key takes the older one's place.
/// </summary>
public class BubbleManager : Singleton<BubbleManager>
{
    private readonly Dictionary<string, (Func<bool> condition, Action action)> entries = new Dictionary<string, (Func<bool>, Action)>();

    /// <summary>Adds an entry: once the condition holds the action runs (once).</summary>
    public static void AddEntry(string key, Func<bool> condition, Action action) => Instance.entries[key] = (condition, action);

    /// <summary>Drops the entry of the key.</summary>
    public static void RemoveEntry(string key)
    {
        if (HasInstance) Instance.entries.Remove(key);
    }

    /// <summary>Whether an entry of the key is watched.</summary>
    public static bool HasEntry(string key) => HasInstance && Instance.entries.ContainsKey(key);

    private void Update()
    {
        if (entries.Count == 0) return;

        var met = new List<string>();
        foreach (KeyValuePair<string, (Func<bool> condition, Action action)> entry in entries)
            if (entry.Value.condition == null || entry.Value.condition())
                met.Add(entry.Key);

        foreach (string key in met)
        {
            if (!entries.TryGetValue(key, out var entry)) continue;
            entries.Remove(key);
            entry.action?.Invoke();
        }
    }
}
