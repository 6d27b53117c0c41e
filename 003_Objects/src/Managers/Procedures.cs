using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

namespace Managers
{
    /// <summary>How hard a minigame (or a role) is.</summary>
    public enum MinigameDifficulty
    {
        Easy,
        Medium,
        Hard
    }

    /// <summary>An ability a role carries out, known by its id.</summary>
    public class Procedure
    {
        public readonly string id;

        public Procedure(string id) => this.id = id;
    }

    /// <summary>One step of a procedure as it is logged: who did it, where, and the roles it touched.</summary>
    public class ProcedureData
    {
        public enum EProcedureType
        {
            Ability,
            Task
        }

        public enum ProcedureEventType
        {
            Activated,
            Deactivated
        }

        public string locationName;
        public string creatorPlayerId;
        public string procedureId;
        public EProcedureType procedureType;
        public ProcedureEventType eventType;

        /// <summary>The role ids of the players touched, by owner id.</summary>
        public Dictionary<string, string> roles = new Dictionary<string, string>();
    }

    /// <summary>The log of the procedures carried out in the match.</summary>
    public class InteractionHandler
    {
        private readonly List<(Procedure procedure, ProcedureData data)> log = new List<(Procedure, ProcedureData)>();

        public IReadOnlyList<(Procedure procedure, ProcedureData data)> Log => log;

        public void LogProcedure(Procedure procedure, ProcedureData data) => log.Add((procedure, data));
    }

    /// <summary>An action that shows a trigger on the UI; an override sends it to chosen players.</summary>
    public class PlayerAction_uiTrigger
    {
        /// <summary>Raised with the players the trigger was sent to.</summary>
        public event Action<string[]> OnTriggerOverride;

        public string[] LastTargets { get; private set; } = Array.Empty<string>();

        public void TriggerOverride(string[] targets)
        {
            LastTargets = targets ?? Array.Empty<string>();
            OnTriggerOverride?.Invoke(LastTargets);
        }
    }

    /// <summary>The input sprites each role's buttons show (its A and B button types).</summary>
    public class EntityClassHandler
    {
        public static EntityClassHandler Instance { get; } = new EntityClassHandler();

        private readonly Dictionary<object, (string abType, string bType)> remappings = new Dictionary<object, (string, string)>();

        public (string abType, string bType) GetRemapping(object role) => remappings.TryGetValue(role, out var types) ? types : (null, null);

        /// <summary>The role's buttons show the sprites of these button types.</summary>
        public void EntityClassInputRemappingSpriteSwap(string abType, string bType, object role) => remappings[role] = (abType, bType);
    }

    /// <summary>This peer as the network knows it: the colour it plays.</summary>
    public static class PeerInfo
    {
        public const string PlayerColorKey = "PlayerColor";

        /// <summary>The colours' names by colour id, as the Medium's and the Mime's sprites name them (ids 0 to 17).</summary>
        private static readonly string[] ColorNames =
            { "Red", "Blue", "Green", "Pink", "Orange", "Yellow", "Black", "White", "Purple", "Brown", "Cyan", "Lime", "Maroon", "Rose", "Banna", "Gray", "Tan", "Coral" };

        /// <summary>The name of the colour of that id (empty past the named ones).</summary>
        public static string ColorName(int color) => color >= 0 && color < ColorNames.Length ? ColorNames[color] : string.Empty;

        /// <summary>This peer's colour name (empty when it has none).</summary>
        public static string PlayerColor => GetPlayerColor(PhotonNetwork.LocalPlayer);

        /// <summary>The colour name of the peer owning the entity (empty when it has none).</summary>
        public static string GetPlayerColor(PlayableEntity entity) =>
            entity != null && entity.PhotonView != null ? GetPlayerColor(entity.PhotonView.Owner) : string.Empty;

        private static string GetPlayerColor(Photon.Realtime.Player player) =>
            player != null && player.CustomProperties != null && player.CustomProperties[PlayerColorKey] is string name ? name : string.Empty;
    }
}
