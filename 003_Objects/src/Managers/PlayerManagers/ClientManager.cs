using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.PlayerManagers
{
    /// <summary>
    /// The answers the clients send back after an action.
    /// </summary>
    public enum ClientActionEvents
    {
        DroneTransformResp
    }

    /// <summary>
    /// The clients in the match: this client's player, the others, and the actions this client
    /// sends for its player (each answered with its client action event).
    /// </summary>
    public class ClientManager
    {
        /// <summary>
        /// Another client's player as this client knows it.
        /// </summary>
        public class PlayerReference
        {
            public PlayerReference(PlayableEntity entity) => Entity = entity;

            public PlayableEntity Entity { get; }

            public string UserId => Entity != null ? Entity.UserID : null;

            /// <summary>The client's id as sent in client actions.</summary>
            public int ClientIdHash => UserId != null ? StableHash(UserId) : 0;

            public RoleType CurrentRole => Entity != null && Entity.PlayerRole != null ? Entity.PlayerRole.RoleType : RoleType.None;

            public bool IsAlive() => Entity != null && Entity.IsAlive;

            private static int StableHash(string text)
            {
                unchecked
                {
                    int hash = 17;
                    foreach (char c in text) hash = hash * 31 + c;
                    return hash;
                }
            }
        }

        public static ClientManager Instance { get; } = new ClientManager();

        /// <summary>This client's player.</summary>
        public static PlayableEntity LocalRealPlayer => PlayableEntity.Instance;

        public LocalClient LocalClient { get; } = new LocalClient();

        public LocalEntityProxy EntityLocalProxy { get; } = new LocalEntityProxy();

        /// <summary>The player the dueling dodo plays with; null when there is no duel.</summary>
        public PlayableEntity LocalDodoTarget { get; set; }

        /// <summary>The players the dueling dodo has already shot at.</summary>
        public readonly HashSet<PlayableEntity> UsedDodoKillTargets = new HashSet<PlayableEntity>();

        public PlayerReference GetReference(PlayableEntity entity) => entity != null ? new PlayerReference(entity) : null;

        /// <summary>Every other client's player.</summary>
        public IEnumerable<PlayerReference> OtherClients =>
            PlayerController.PlayerControllers.Values.Where(p => p != null && !p.IsLocal).Select(p => new PlayerReference(p)).ToList();

        /// <summary>The other client with that id; null when none.</summary>
        public PlayerReference GetClient(int clientIdHash) => OtherClients.FirstOrDefault(c => c.ClientIdHash == clientIdHash);
    }

    /// <summary>
    /// The actions this client sends for its player, and their state.
    /// </summary>
    public partial class LocalClient
    {
        public bool DroneTransformed { get; private set; }
        public int DroneTransformationMilliseconds { get; private set; }
        public bool WalkingAsDodo { get; private set; }

        public void DoDroneTransformation(bool transformed, int milliseconds)
        {
            DroneTransformed = transformed;
            DroneTransformationMilliseconds = milliseconds;
            EventManager<ClientActionEvents>.TriggerEvent(ClientActionEvents.DroneTransformResp.ToString());
        }

        /// <summary>Shows the client of that id as investigated (without a detective's investigation).</summary>
        public void DoInvestigateFake(int clientIdHash) => DetectiveSystem.Investigate(ClientManager.Instance.GetClient(clientIdHash));

        public void DoWalkingAsDodo(bool walking) => WalkingAsDodo = walking;
    }

    /// <summary>
    /// This client's player as the other clients see it (its proxy), and the actions it does on them.
    /// </summary>
    public class LocalEntityProxy
    {
        public PlayableEntity Entity => ClientManager.LocalRealPlayer;

        /// <summary>Investigates every other client the filter lets through (keyed by user id).</summary>
        public void DoInvestigateEntity(Func<KeyValuePair<string, ClientManager.PlayerReference>, bool> filter)
        {
            foreach (var reference in ClientManager.Instance.OtherClients)
                if (filter(new KeyValuePair<string, ClientManager.PlayerReference>(reference.UserId, reference)))
                    DetectiveSystem.Investigate(reference);
        }
    }

    /// <summary>
    /// The detective's investigations: the player who killed last (its kill target), and the players investigated.
    /// </summary>
    public static class DetectiveSystem
    {
        public enum ExtraEvents
        {
            InvestigateResp
        }

        /// <summary>
        /// The last killer, as the detective looks for it.
        /// </summary>
        public class KillerTarget
        {
            public ClientManager.PlayerReference PlayerReference;
        }

        public static KillerTarget KillTarget { get; private set; }

        public static readonly List<ClientManager.PlayerReference> Investigated = new List<ClientManager.PlayerReference>();

        /// <summary>The entity killed someone: it is the one to find.</summary>
        public static void RecordKill(PlayableEntity killer) =>
            KillTarget = killer != null ? new KillerTarget { PlayerReference = new ClientManager.PlayerReference(killer) } : null;

        /// <summary>A new round: nobody is to be found.</summary>
        public static void Reset()
        {
            KillTarget = null;
            Investigated.Clear();
        }

        public static void Investigate(ClientManager.PlayerReference reference)
        {
            if (reference == null) return;
            Investigated.Add(reference);
            EventManager<ExtraEvents>.TriggerEvent(ExtraEvents.InvestigateResp.ToString());
        }
    }
}
