using System.Collections.Generic;
using SolnoNia;
using UnityEngine;

namespace Objects
{
    /// <summary>The colours the Bloodhaven roles are written in.</summary>
    public static class UnityUtils
    {
        public static readonly Color RedColor = new Color(0.8f, 0.1f, 0.1f);
    }

    /// <summary>
    /// The role spotlight's list of role settings: each setting (by id) shown for a role, with its
    /// label.
    /// </summary>
    public class UISpotlight
    {
        public static UISpotlight Instance { get; } = new UISpotlight();

        private readonly Dictionary<string, (string role, string label)> settings = new Dictionary<string, (string, string)>();

        public IReadOnlyDictionary<string, (string role, string label)> RoleSpecificSettings => settings;

        public void SetRoleSpecificSetting(string settingId, string roleName, string label) => settings[settingId] = (roleName, label);

        public void RemoveRoleSpecificSetting(string settingId) => settings.Remove(settingId);
    }

    /// <summary>The sounds the client plays for its own commands.</summary>
    public static class CmdClientRPC
    {
        public const string DenySound = "deny";

        /// <summary>Tells the player an action was refused.</summary>
        public static void PlayDenySound() => AudioManager.Instance.PlaySound(DenySound);
    }

    /// <summary>The Bloodhaven settings the roles show on their spotlight.</summary>
    public static class CorruptionGameSettings
    {
        public class RoleSetting
        {
            public readonly string roleSettingIdentifier;

            public RoleSetting(string identifier) => roleSettingIdentifier = identifier;
        }

        public static readonly RoleSetting UseNightRitual = new RoleSetting("BH_Cultists_UseNightRitual");
    }

    /// <summary>The ids of the level's settings.</summary>
    public static class LevelSetting
    {
        /// <summary>The day/night cycle's state.</summary>
        public const string CYCLE_STATE_IDENTIFIER = "CycleState";
    }

    /// <summary>The Bloodhaven roles' effects.</summary>
    public static class UtilsBloodhaven
    {
        public const string SeamstressFX = "bloodhaven_seamstress_thread";

        /// <summary>Places the seamstress's thread at the position, facing the direction; alone marks a thread with no second player.</summary>
        public static GameObject PositionSeamstressFX(Vector3 position, EDirection direction, bool alone)
        {
            var fx = PrefabBuilder.Instance.Build(SeamstressFX, true);
            if (fx == null) return null;
            fx.transform.position = position;
            fx.transform.rotation = Quaternion.Euler(0f, 0f, Statics.DirectionToAngle(direction));
            fx.transform.localScale = alone ? Vector3.one * 0.5f : Vector3.one;
            return fx;
        }
    }

    /// <summary>Directions between points.</summary>
    public static class Statics
    {
        /// <summary>The direction from one point to the other, along the axis they differ most on.</summary>
        public static EDirection OffsetToDirection(Vector3 from, Vector3 to)
        {
            Vector3 offset = to - from;
            if (offset == Vector3.zero) return EDirection.None;
            if (Mathf.Abs(offset.x) >= Mathf.Abs(offset.y))
                return offset.x < 0f ? EDirection.Left : EDirection.Right;
            return offset.y < 0f ? EDirection.Down : EDirection.Up;
        }

        /// <summary>The angle (degrees) the direction points at; right is 0.</summary>
        public static float DirectionToAngle(EDirection direction) => direction switch
        {
            EDirection.Up => 90f,
            EDirection.Left => 180f,
            EDirection.Down => 270f,
            _ => 0f
        };
    }

    /// <summary>Translates keys.</summary>
    public static class StringLanguageExtensions
    {
        /// <summary>The key's text in the current language.</summary>
        public static string Language(this string key) => Localization.Instance.GetLocalizedString(key);
    }
}
