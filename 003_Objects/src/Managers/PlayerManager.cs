/*
 * Looks up the room's players and their entities, and sends player reports. AllPlayers is rebuilt
 * from PlayerController.PlayerControllers on every read and keeps only controllers that have a
 * PhotonView owner. So every lookup that goes through it sees the current spawns and builds a new
 * dictionary, and two controllers with one owner make ToDictionary throw. Reports are serialized
 * to JSON and posted through VerificationHandler.I, and any failure comes back as a faulted
 * response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Handlers;
using Newtonsoft.Json;
using Objects;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Realtime;

namespace Managers
{
    /// <summary>
    /// The players in the room and their entities, the local one among them, the players killed
    /// this round, and the target filters the roles register.
    /// </summary>
    public partial class PlayerManager : Singleton<PlayerManager>
    {
        public static bool isTester;

        /// <summary>
        /// Stands in for the local id offline or in testing.
        /// </summary>
        public string testingPlayerId;

        /// <summary>
        /// Changed only through ChangePlayerState.
        /// </summary>
        public EPlayerState PlayerState { get; private set; }

        /// <summary>
        /// The spawned players (PlayerController.PlayerControllers) by their photon owner.
        /// </summary>
        public Dictionary<Player, PlayableEntity> AllPlayers => PlayerController.PlayerControllers.Values
            .Where(p => p != null && p.PhotonView != null && p.PhotonView.Owner != null)
            .ToDictionary(p => p.PhotonView.Owner, p => (PlayableEntity)p);
        /// <summary>
        /// readonly fixes only the list object; its entries can still be added and removed.
        /// </summary>
        public readonly List<PlayableEntity> KilledPlayers = new List<PlayableEntity>();
        /// <summary>
        /// Holds one predicate per owner key, stored by AddPlayerPredicate and dropped by
        /// RemovePlayerPredicate.
        /// </summary>
        private readonly Dictionary<object, Func<PlayableEntity, bool>> playerPredicates = new Dictionary<object, Func<PlayableEntity, bool>>();

        public Dictionary<Player, PlayableEntity> PlayersInGameDictionary => AllPlayers;

        public PlayableEntity LocalPlayer => PlayableEntity.Instance;

        public static PlayableEntity LocalEntity => Instance.LocalPlayer;

        /// <summary>
        /// With no local entity, for example offline, this is testingPlayerId, which may be null.
        /// </summary>
        public string myID => LocalPlayer != null ? LocalPlayer.UserID : testingPlayerId;

        public void ChangePlayerState(EPlayerState state) => PlayerState = state;

        /// <summary>
        /// Reports go to the game's backend; a report that can't be sent comes back faulted.
        /// </summary>
        public static Task<RequestResponse<EmptyResponse>> ReportPlayer(string reporterUserId, string reportedUserId, string reportType, string description) =>
            PostReport("report/player", new { reporterUserId, reportedUserId, reportType, description });

        public static Task<RequestResponse<EmptyResponse>> ReportBadChatMessage(string reportedUserId, string chatMessage) =>
            PostReport("report/chat", new { reportedUserId, chatMessage });

        public static Task<RequestResponse<EmptyResponse>> ReportBadNickname(string reportedUserId, string nickname) =>
            PostReport("report/nickname", new { reportedUserId, nickname });

        private static async Task<RequestResponse<EmptyResponse>> PostReport(string path, object report)
        {
            try
            {
                string sent = JsonConvert.SerializeObject(report);
                // The post is awaited, and its reply is parsed as EmptyResponse and wrapped; the
                // log below runs only if both succeed.
                var answer = new RequestResponse<EmptyResponse>(JsonConvert.DeserializeObject<EmptyResponse>(await VerificationHandler.I.Post(path, sent)));
                UnityEngine.Debug.Log($"[Report] {path}: {sent}");
                return answer;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning($"[PlayerManager] report not sent: {e.Message}");
                // Failures in serializing, posting or parsing all end here, so callers check
                // isFaulted instead of catching.
                return new RequestResponse<EmptyResponse> { isFaulted = true };
            }
        }

        public List<PlayableEntity> GetAllPlayers() => AllPlayers.Values.Where(e => e != null).ToList();

        /// <summary>
        /// A null id returns null without a lookup.
        /// </summary>
        public PlayableEntity GetEntityByUserID(string userId) => userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity : null;

        public PlayableEntity GetPlayableEntityByUserID(string userId) => GetEntityByUserID(userId);

        /// <summary>
        /// An unmatched actor number yields the default pair, whose Value is null.
        /// </summary>
        public PlayableEntity GetPlayer(int actorNumber) => AllPlayers.FirstOrDefault(p => p.Key != null && p.Key.ActorNumber == actorNumber).Value;

        /// <summary>
        /// Numbers above int.MaxValue wrap to negative in an unchecked cast and match no actor.
        /// </summary>
        public static PlayableEntity GetPlayer(uint actorNumber) => Instance.GetPlayer((int)actorNumber);

        public static PlayableEntity GetPlayer() => Instance.LocalPlayer;

        /// <summary>
        /// The indexer replaces an owner's earlier predicate instead of throwing as Add would.
        /// </summary>
        public void AddPlayerPredicate(object owner, Func<PlayableEntity, bool> predicate) => playerPredicates[owner] = predicate;

        public void RemovePlayerPredicate(object owner) => playerPredicates.Remove(owner);
    }
}
