using System;
using UnityEngine;

/// <summary>The unlockables' data the rewards show (emotes, object variations) and error reports.</summary>
public partial class FirebaseManager
{
    /// <summary>An emote: its name and the animation it plays.</summary>
    public class EmoteInfo
    {
        public string Name;
        public string Animation;
        /// <summary>How many times the player got the emote.</summary>
        public int Count;

        public override string ToString() => Name;
    }

    /// <summary>An unlockable's variation as a reward shows it: its translation key and icon.</summary>
    public class UnlockableVariation
    {
        public string unfound_name;
        public string icon;
    }

    /// <summary>Where the reports go (an error log in the player's data folder).</summary>
    public string ErrorLogPath => System.IO.Path.Combine(Application.persistentDataPath, "errors.log");

    private readonly System.Collections.Generic.Dictionary<string, int> emoteCounts = new();

    /// <summary>The emote of the kind, counted once more for the player; handed to the callback.</summary>
    public void GetAndIncrementEmoteInfo(string emote, Staleness staleness, Action<EmoteInfo> callback)
    {
        emoteCounts.TryGetValue(emote ?? string.Empty, out int count);
        emoteCounts[emote ?? string.Empty] = ++count;
        callback?.Invoke(new EmoteInfo { Name = emote, Animation = emote, Count = count });
    }

    /// <summary>The variation of the unlockable kind with the flag (its key and icon named after both); handed to the callback.</summary>
    public void GetObjectVariationByUnlockFlag(BaseUnlockablePrefabHandler.UnlockableType type, string flag, Staleness staleness, Action<UnlockableVariation> callback)
    {
        string key = $"{type}_{flag}".ToUpperInvariant();
        callback?.Invoke(new UnlockableVariation { unfound_name = key, icon = key });
    }

    /// <summary>Reports an error: logged, and added to the error log.</summary>
    public void ReportError(string message, string source)
    {
        Debug.LogError($"[{source}] {message}");
        System.IO.File.AppendAllText(ErrorLogPath, $"{DateTime.UtcNow:o} [{source}] {message}\n");
    }
}
