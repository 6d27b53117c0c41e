using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// A line of text shown over a player (a marker): its text and its label.
    /// </summary>
    public class Subtitle
    {
        public Subtitle(string text, string label)
        {
            Text = text;
            Label = label;
        }

        public string Text { get; }
        public string Label { get; }
    }

    /// <summary>
    /// The subtitles shown to everyone.
    /// </summary>
    public class SubtitleManager
    {
        public readonly List<Subtitle> Public = new List<Subtitle>();

        public Subtitle CreatePublic(string text, string label)
        {
            var subtitle = new Subtitle(text, label);
            Public.Add(subtitle);
            return subtitle;
        }
    }

    /// <summary>
    /// What the local player knows of its private targets.
    /// </summary>
    public class PrivateTargetInfo
    {
        public SubtitleManager SubtitleManager { get; } = new SubtitleManager();
    }

    /// <summary>A setting's value.</summary>
    public class SettingValue<T>
    {
        public T Value;
    }

    /// <summary>The settings the local client reads.</summary>
    public class LocalSettingsReference
    {
        public SettingValue<float> KillCooldown = new SettingValue<float> { Value = 30f };
    }

    /// <summary>
    /// The local client's view of the match: the room's rules as it plays them, the sabotages
    /// running, the players with fake tasks, the staches spawned, and the traps to remove.
    /// </summary>
    public static class LocalData
    {
        public static bool DuckImpostorWin;
        public static bool ImpostorsKillTheirFakeTasks;
        public static bool ImpostersKillHaveCooldown = true;
        public static bool LightsAreOff;
        public static bool LockdownIsActive;

        public static readonly LocalSettingsReference Reference = new LocalSettingsReference();
        public static readonly PrivateTargetInfo MyPrivateTargetInfo = new PrivateTargetInfo();

        /// <summary>The players (by user id) given fake tasks, and the outline targets of the local player.</summary>
        public static readonly HashSet<string> FakeTaskPlayers = new HashSet<string>();
        public static readonly HashSet<object> OutlineTargets = new HashSet<object>();

        public static readonly List<string> SpawnedStacheIDs_Traitors = new List<string>();
        public static readonly List<string> TrapIDsToRemove = new List<string>();

        public static int FakeTaskCount => FakeTaskPlayers.Count;

        public static bool IsFakeTaskPlayer(PlayableEntity player) => player != null && player.UserID != null && FakeTaskPlayers.Contains(player.UserID);

        public static bool IsOutlineTarget(object target) => target != null && OutlineTargets.Contains(target);

        public static void AddTrapIDsToRemove(string id)
        {
            if (!TrapIDsToRemove.Contains(id)) TrapIDsToRemove.Add(id);
        }
    }
}
