using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The roles' replication: the messages the roles send each other (handed to every role's
    /// OnReplication), the mime's mark and mimicry, the medium's seances and polymorph tasks,
    /// and the room's modifiers.
    /// </summary>
    public partial class PlayerManager
    {
        /// <summary>A polymorph task: the target must do the task while looking like the disguise, for the seconds given.</summary>
        public class PolymorphTask
        {
            public PlayableEntity Target;
            public string Task;
            public PlayableEntity Disguise;
            public int Seconds;
        }

        internal readonly Dictionary<string, List<Action>> markEvents = new Dictionary<string, List<Action>>();

        /// <summary>The room's modifiers.</summary>
        public readonly List<object> Modifiers = new List<object>();

        public readonly List<PolymorphTask> PolymorphTasks = new List<PolymorphTask>();

        /// <summary>The last seance: the dead player called and the colour shown.</summary>
        public (string deadPlayer, Sprite color)? LastSeance { get; private set; }

        /// <summary>The player the local mime marked, and whether it mimics it now.</summary>
        public PlayableEntity MimeMarkedTarget { get; internal set; }
        public bool MimeActive { get; internal set; }

        /// <summary>Raised with every replication sent.</summary>
        public event Action<string[]> OnReplicationSent;

        /// <summary>
        /// The players of the other clients.
        /// </summary>
        public class RemotePlayers
        {
            /// <summary>Whether the reference is to another client's player.</summary>
            public bool IsPlayer(EntityReference reference)
            {
                var entity = reference?.Get();
                return entity != null && entity.IsPlayer && !entity.IsLocal;
            }
        }

        public static RemotePlayers Remote { get; } = new RemotePlayers();

        /// <summary>Every entity in the match.</summary>
        public IEnumerable<PlayableEntity> PlayableEntities => PlayableEntity.PlayableEntities.Values.Where(e => e != null).ToList();

        /// <summary>Hands the message to every role in the match.</summary>
        public void Broadcast(params string[] data)
        {
            OnReplicationSent?.Invoke(data);
            foreach (var entity in PlayableEntities)
                if (entity.PlayerRole != null) entity.PlayerRole.OnReplication(data);
        }

        public PlayableEntity GetPlayableEntityFromPlayerControlFriendCode(string friendCode) =>
            friendCode != null && PlayableEntity.TryGetEntity(friendCode, out PlayableEntity entity) ? entity : null;

        /// <summary>The player of that user id; null when none.</summary>
        public PlayableEntity GetPlayer(string userId) => GetPlayableEntityFromPlayerControlFriendCode(userId);

        /// <summary>The player holding a role of that type; null when none does.</summary>
        public PlayableEntity GetPlayer(RoleType roleType) =>
            PlayableEntities.FirstOrDefault(e => e.PlayerRole != null && e.PlayerRole.RoleType == roleType);

        /// <summary>The colour name written in its own colour (rich text).</summary>
        public string GetColorString(string htmlColor) => $"<color={htmlColor}>{htmlColor}</color>";

        /// <summary>The tag of a random player's profile picture (from the players' Photon properties).</summary>
        public string GetRandomPlayerProfilePicture()
        {
            var players = PlayableEntities.Where(e => e.Player.playerProps != null).ToList();
            if (players.Count == 0) return string.Empty;
            var picture = players[UnityEngine.Random.Range(0, players.Count)].Player.Get<int>(EPlayerProperty.PlayerProfilePicture);
            return "<sprite=" + picture + ">";
        }

        public PlayableEntity GetModdedPlayerById(string playerId) => GetPlayableEntityFromPlayerControlFriendCode(playerId);

        public PlayableEntity GetPlayableEntityFromPlayerVote(PlayerVoteArea vote) => vote?.Entity;

        public bool TryGetModifier<T>(out T modifier)
        {
            modifier = Modifiers.OfType<T>().FirstOrDefault();
            return modifier != null;
        }

        public void SendPolymorphTask(PlayableEntity target, string task, PlayableEntity disguise, int seconds) =>
            PolymorphTasks.Add(new PolymorphTask { Target = target, Task = task, Disguise = disguise, Seconds = seconds });

        public void SendSeance(string deadPlayer, Sprite color) => LastSeance = (deadPlayer, color);

        /// <summary>Calls the action once the player of that code is marked.</summary>
        public void RegisterMarkEvent(string friendCode, Action onMarked)
        {
            if (friendCode == null || onMarked == null) return;
            if (!markEvents.TryGetValue(friendCode, out var list)) markEvents[friendCode] = list = new List<Action>();
            list.Add(onMarked);
        }

        /// <summary>The owner (a morphling) took the sample's look.</summary>
        public void SendMorphlingReplication(PlayableEntity owner, PlayableEntity sample)
        {
            if (owner == null || sample == null) return;
            Broadcast(ReplicationKeys.MorphlingReplicationKey, owner.Player.FriendCode, sample.Player.FriendCode);
        }

        /// <summary>The forensics looked at the body of the player of that code.</summary>
        public void SendBodyForensicReplication(string friendCode) =>
            Broadcast(ReplicationKeys.BodyReplicationKey, friendCode, friendCode);

        /// <summary>The forensics coloured the body of the player of that id.</summary>
        public void SendBodyForensicMatReplication(string parentId, int colorId) =>
            Broadcast(ReplicationKeys.BodyForensicKey, parentId, ((EMaterialColors)colorId).ToString());

        /// <summary>The ninja struck the player of that id at the position.</summary>
        public void SendNinjaReplication(string playerId, Vector3 position) =>
            Broadcast("ninja", playerId, position.x.ToString(CultureInfo.InvariantCulture), position.y.ToString(CultureInfo.InvariantCulture));
    }
}
