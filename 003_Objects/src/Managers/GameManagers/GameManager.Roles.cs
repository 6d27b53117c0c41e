using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers
{
    /// <summary>The match statistics the game logs.</summary>
    public enum Statistic
    {
        AbilitiesUsed,
        Kills
    }

    /// <summary>What a role did (the value a statistic logs).</summary>
    public enum RoleAction
    {
        AbilityUsed = 1
    }
}

namespace Managers.GameManagers
{
    /// <summary>
    /// The colour the interface gives a role.
    /// </summary>
    [Serializable]
    public struct RoleColor
    {
        public RoleType roleType;
        public Color color;

        public RoleColor(RoleType roleType, Color color)
        {
            this.roleType = roleType;
            this.color = color;
        }
    }

    public partial class GameManager
    {
        /// <summary>
        /// The role colours: the goose side green, the duck side red, the bomb roles their own; every
        /// other role white.
        /// </summary>
        public RoleColor[] roleColors = DefaultRoleColors();

        /// <summary>Whether the match is a casual one (no meetings from the report button).</summary>
        public bool isCasual;

        /// <summary>Whether the room plays with modifiers.</summary>
        public bool IsModded;

        /// <summary>Whether the camera shows the meeting table rather than the map.</summary>
        public bool CameraOnMeeting { get; private set; }

        private readonly Dictionary<(Statistic, string), int> statistics = new Dictionary<(Statistic, string), int>();

        /// <summary>Adds the value to the player's statistic.</summary>
        public void LogStatistic(Statistic statistic, string playerId, int value) =>
            statistics[(statistic, playerId)] = GetStatistic(statistic, playerId) + value;

        public int GetStatistic(Statistic statistic, string playerId) =>
            statistics.TryGetValue((statistic, playerId), out var value) ? value : 0;

        public bool IsGamepadConnected() => UnityEngine.InputSystem.Gamepad.current != null;

        /// <summary>Switches the camera between the map and the meeting table, at the end of the frame.</summary>
        public IEnumerator ChangeCameraState()
        {
            yield return new WaitForEndOfFrame();
            CameraOnMeeting = !CameraOnMeeting;
        }

        private static RoleColor[] DefaultRoleColors()
        {
            var special = new Dictionary<RoleType, Color>
            {
                { RoleType.Goose, Color.green },
                { RoleType.Duck, Color.red },
                { RoleType.Bomber, new Color(0.55f, 0f, 0f) },
                { RoleType.Kidnapper, new Color(0.4f, 0.2f, 0.6f) },
            };

            return Enum.GetValues(typeof(RoleType)).Cast<RoleType>().Distinct()
                .Select(type => new RoleColor(type, special.TryGetValue(type, out var color) ? color : Color.white))
                .ToArray();
        }
    }
}
