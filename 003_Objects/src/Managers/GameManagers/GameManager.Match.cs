using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The course of a match, which the master client runs. From the lobby the game starts: the roles are dealt, then
    /// the first round. A meeting called (a body reported or the emergency button) stops the round for the
    /// discussion, then the vote; its result ejects the player voted most, if any. After a result, and after a death
    /// or a finished task during a round, a side that has won ends the game and the room goes back to the lobby;
    /// else the next round starts. The players' roles hear the meeting's start, its vote, the votes they received
    /// and the game's end (their hooks).
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The seconds from the lobby's start button to the game's start.</summary>
        [Header("Match")]
        public float startGameDelay = 3f;

        public float discussionTime = 30f;

        public float votingTime = 60f;

        /// <summary>The seconds the vote's result shows before the next round.</summary>
        public float proceedingTime = 5f;

        /// <summary>The seconds the winners show before the room goes back to the lobby.</summary>
        public float gameEndTime = 10f;

        /// <summary>The round being played (1 for the first); 0 before the game starts.</summary>
        public int RoundNumber { get; private set; }

        /// <summary>
        /// The side that won: the role its players win with (Goose or Duck, or a neutral's own role); None while the match goes on.
        /// </summary>
        public RoleType Winner { get; private set; } = RoleType.None;

        /// <summary>The player the last vote ejected; null when it ejected none.</summary>
        public PlayableEntity LastEjected { get; private set; }

        /// <summary>Who called the meeting under way, and the body reported (null for an emergency).</summary>
        public string MeetingReporterId { get; private set; }
        public string MeetingBodyId { get; private set; }

        /// <summary>The meeting's votes: each voter's vote, the voted player's id (empty for a skip).</summary>
        private readonly Dictionary<string, string> meetingVotes = new Dictionary<string, string>();

        private List<PlayableEntity> LivingPlayers => playerEntities.Where(player => player.IsAlive).ToList();

        /// <summary>
        /// The game manager runs the match of the room's game scene: it hears the players' votes, deaths and finished
        /// tasks, and the meetings called.
        /// </summary>
        public void RunMatch()
        {
            OnPlayerVote += RecordVote;
            OnPlayerDeath += CountKill;
            OnPlayerDeath += (_, _, _) => CheckForWinnerInRound();
            OnLocalTaskCompleted += _ => CheckForWinnerInRound();
            NetGameManager.Instance.OnMeetingCalled += CallMeeting;
        }

        /// <summary>
        /// The lobby's start (the master client): the roles are dealt, the game starts, then its first round. Once
        /// started, a second call is ignored until the room is back in the lobby.
        /// </summary>
        public void StartMatch()
        {
            if (!IsInLobby()) return;
            Winner = ClassicRole.winningRole = RoleType.None;
            LastEjected = null;
            RoundNumber = 0;
            // The game is played on the room's settings: its kill cooldown is the game's option.
            if (Velnodex.RoomClient.CurrentRoom?.GameSettings.Settings.TryGetValue(nameof(FloatOptionNames.KillCooldown), out float killCooldown) == true)
                Handlers.GameHandlers.GameHandler.Options.SetFloat(FloatOptionNames.KillCooldown, killCooldown);
            PickRoles();
            StartGame();
            Debug.Log($"[MATCH] The game starts with {playerEntities.Count} player(s) on {MapManager.CurrentMap}");
            foreach (PlayableEntity player in playerEntities)
                Debug.Log($"[MATCH] {NameOf(player.UserID)} plays {(player.PlayerRole != null ? player.PlayerRole.RoleType : RoleType.None)}");
            StartRound();
        }

        private void StartRound()
        {
            RoundNumber++;
            UpdateGameState(GameState.InGame);
            GameConstants.Initialize();
            Debug.Log($"[MATCH] Round {RoundNumber} starts");
            OnRoundStartEvent(RoundNumber == 1);
            if (RoundNumber > 1 || GameplayMapManager.Instance == null) return;
            // The first round: the map's task handler hands the players their tasks.
            GameplayMapManager.Instance.tasksHandler.AssignPlayerTasksMaster();
            foreach (PlayableEntity player in playerEntities)
                Debug.Log($"[MATCH] {NameOf(player.UserID)} has {player.GetComponent<EntityTaskComponent>().tasks.Count} task(s)");
            ConnectLocalTasks();
        }

        /// <summary>
        /// The local player's tasks with an object and a panel can be done: each object, used, opens its task's panel
        /// (its panel's task undone, as each game's tasks start), and the task done (its completion callback) counts once.
        /// </summary>
        private void ConnectLocalTasks()
        {
            if (PlayerController.LocalPlayerController is not PlayerController local) return;
            foreach (GameTask task in local.taskComponent.tasks)
            {
                if (task == null || task.taskObject == null || task.taskPanel == null || task.taskCompletionCallback == null) continue;
                task.taskPanel.parentTask = task;
                foreach (Prefabs.UI.Task_Panels.Common.Task panelTask in task.taskPanel.GetComponentsInChildren<Prefabs.UI.Task_Panels.Common.Task>(true)) panelTask.ResetTask();
                task.taskObject.AssignTask(task.taskPanel);
                UnityEngine.Events.UnityAction done = null;
                done = () =>
                {
                    task.taskCompletionCallback.RemoveListener(done);
                    LocalTaskDone(local, task);
                };
                task.taskCompletionCallback.AddListener(done);
            }
        }

        /// <summary>
        /// A local task is done: its object is no longer of use (its panel closes), the HUD's count of the tasks left
        /// follows, and the match hears it (a side may have won).
        /// </summary>
        private void LocalTaskDone(PlayableEntity local, GameTask task)
        {
            task.taskObject.UnAssignTask();
            int left = local.taskComponent.tasks.Count(t => t != null && !t.IsCompleted);
            local.taskComponent.SetVisualImage(null, left, left == 0);
            Debug.Log($"[MATCH] {NameOf(local.UserID)} completes the task {task.taskDisplayName} ({left} left)");
            OnLocalTaskCompletedEvent(task.taskId);
        }

        /// <summary>
        /// A meeting is called (the master client, during a round): the round stops, the bodies on the map go, and the
        /// meeting runs its discussion and its vote.
        /// </summary>
        private void CallMeeting(string reporterUserId, string bodyUserId, bool sacrifice)
        {
            if (!PhotonNetwork.IsMasterClient || !IsInGame()) return;
            MeetingReporterId = reporterUserId;
            MeetingBodyId = bodyUserId;
            meetingVotes.Clear();
            PlayersManager.Instance.allPlayersVotesDic.Clear();
            ClearBodies();
            OnRoundStopEvent();
            UpdateGameState(GameState.Discussion);
            Debug.Log(bodyUserId == null
                ? $"[MATCH] {NameOf(reporterUserId)} calls an emergency meeting"
                : $"[MATCH] {NameOf(reporterUserId)} reports the body of {NameOf(bodyUserId)}");
            StartVoting();
            ForEachRole(role => role.OnMeetingStart(reporterUserId));
            StartCoroutine(RunMeeting());
        }

        private IEnumerator RunMeeting()
        {
            yield return new WaitForSeconds(discussionTime);
            UpdateGameState(GameState.Voting);
            Debug.Log("[MATCH] Voting starts");
            ForEachRole(role => role.OnMeetingVotingState());
            float end = Time.time + votingTime;
            yield return new WaitUntil(() => Time.time >= end || LivingPlayers.All(player => meetingVotes.ContainsKey(player.UserID)));

            UpdateGameState(GameState.Proceeding);
            // The players voted for receive their votes.
            foreach (var votes in meetingVotes.Values.Where(voted => !string.IsNullOrEmpty(voted)).GroupBy(voted => voted))
                if (GetPlayerEntity(votes.Key) is PlayableEntity voted && voted.PlayerRole != null) voted.PlayerRole.OnReceiveVotes(votes.Count());
            string ejectedId = CountVotes(meetingVotes);
            LastEjected = ejectedId != null ? GetPlayerEntity(ejectedId) : null;
            if (LastEjected != null)
            {
                Debug.Log($"[MATCH] {NameOf(ejectedId)} was ejected");
                LastEjected.TurnIntoGhost(EDeathReason.WasEjected);
                LastEjected.IsDead = true;
                OnPlayerDeathEvent(false, null, LastEjected);
            }
            else Debug.Log("[MATCH] No one was ejected");
            OnMeetingStopEvent();
            yield return new WaitForSeconds(proceedingTime);

            RoleType winner = CurrentWinner();
            if (winner != RoleType.None) EndGame(winner);
            else StartRound();
        }

        /// <summary>A living player's vote in the voting time counts once (an empty or null id is a skip).</summary>
        private void RecordVote(string voterId, string votedId)
        {
            if (gameState != GameState.Voting || meetingVotes.ContainsKey(voterId)) return;
            PlayableEntity voter = GetPlayerEntity(voterId);
            if (voter == null || !voter.IsAlive) return;
            meetingVotes[voterId] = votedId ?? string.Empty;
            Debug.Log(string.IsNullOrEmpty(votedId)
                ? $"[MATCH] {NameOf(voterId)} skips the vote"
                : $"[MATCH] {NameOf(voterId)} votes for {NameOf(votedId)}");
        }

        /// <summary>
        /// The player the votes eject (each voter's vote: the voted player's id, empty for a skip): the one voted most,
        /// when more than any other and more than the skips; null on a tie, or when the skips are as many.
        /// </summary>
        public static string CountVotes(IReadOnlyDictionary<string, string> votes)
        {
            int skips = votes.Values.Count(string.IsNullOrEmpty);
            var counts = votes.Values.Where(voted => !string.IsNullOrEmpty(voted))
                .GroupBy(voted => voted).Select(group => (voted: group.Key, count: group.Count()))
                .OrderByDescending(tally => tally.count).ToList();
            if (counts.Count == 0 || counts[0].count <= skips || (counts.Count > 1 && counts[1].count == counts[0].count))
                return null;
            return counts[0].voted;
        }

        /// <summary>
        /// The side that has won, from the roles of the living players: the ducks once they are as many as all the
        /// others living; the geese once no duck lives; None while neither.
        /// </summary>
        public static RoleType WinningSide(IEnumerable<RoleType> livingRoles)
        {
            List<RoleType> living = livingRoles.ToList();
            int ducks = living.Count(role => role.GetFaction() == ERoleFaction.Ducks);
            if (ducks == 0) return RoleType.Goose;
            return ducks >= living.Count - ducks ? RoleType.Duck : RoleType.None;
        }

        /// <summary>A death or a finished task during a round ends the game once a side has won.</summary>
        private void CheckForWinnerInRound()
        {
            if (!PhotonNetwork.IsMasterClient || !IsInGame()) return;
            RoleType winner = CurrentWinner();
            if (winner != RoleType.None) EndGame(winner);
        }

        /// <summary>
        /// Who has won now: a neutral whose own win is met (its role wins with no side's win: the Vulture's bodies
        /// eaten, the Dodo's ejection...) wins alone; else the geese once every goose has done all its tasks; else
        /// the side WinningSide gives. The sandbox, a practice room whose dead its host brings back (RespawnAllEntities),
        /// has none.
        /// </summary>
        private RoleType CurrentWinner()
        {
            if (PhotonRoom.IsSandbox()) return RoleType.None;
            foreach (PlayableEntity player in playerEntities)
                if (player.PlayerRole != null && player.PlayerRole.RoleType.GetFaction() is not (ERoleFaction.Ducks or ERoleFaction.Crew)
                    && player.PlayerRole.DidWin(RoleType.None))
                    return player.PlayerRole.RoleType;
            var geeseTasks = playerEntities.Where(player => player.PlayerRole != null && player.PlayerRole.IsCrewmate)
                .Select(player => player.GetComponent<EntityTaskComponent>()).Where(tasks => tasks != null)
                .SelectMany(tasks => tasks.tasks).ToList();
            if (geeseTasks.Count > 0 && geeseTasks.All(task => task.IsCompleted)) return RoleType.Goose;
            return WinningSide(LivingPlayers.Select(player => player.PlayerRole != null ? player.PlayerRole.RoleType : RoleType.None));
        }

        /// <summary>The game ends with the side's win; the room goes back to the lobby (its bodies gone) after the winners show.</summary>
        private void EndGame(RoleType winner)
        {
            Winner = ClassicRole.winningRole = winner;
            OnRoundStopEvent();
            UpdateGameState(GameState.Waiting);
            Debug.Log($"[MATCH] The game ends after {RoundNumber} round(s): {(winner == RoleType.Duck ? "the ducks win" : winner == RoleType.Goose ? "the geese win" : $"the {winner} wins")}");
            OnGameEndEvent();
            ForEachRole(role => role.OnEndGame());
            ShowGameEnd(winner);
            StartCoroutine(BackToLobby());
        }

        private IEnumerator BackToLobby()
        {
            yield return new WaitForSeconds(gameEndTime);
            ClearAllRoles();
            ClearPlayersTasks();
            ClearBodies();
            BringPlayersBack();
            UpdateGameState(GameState.InLobby);
            Debug.Log("[MATCH] Back to the lobby");
            if (LobbyPanelHandler.HasInstance) LobbyPanelHandler.Instance.ResetPanel();
        }

        /// <summary>
        /// The last game's tasks go: each player's list is emptied, and the copies the map handed out are destroyed,
        /// their objects unassigned, so the next game's tasks are dealt on none.
        /// </summary>
        private void ClearPlayersTasks()
        {
            foreach (PlayableEntity player in playerEntities)
            {
                if (!player.TryGetComponent(out EntityTaskComponent taskComponent)) continue;
                foreach (GameTask task in taskComponent.tasks)
                {
                    if (task == null) continue;
                    if (task.taskObject != null) task.taskObject.UnAssignTask();
                    Destroy(task.gameObject);
                }
                taskComponent.tasks.Clear();
            }
        }

        /// <summary>
        /// The players who died in the last game live again where they stand, as their death found them (it turned them
        /// into ghosts: no colliders, their network transform off), so the next game starts with every player alive.
        /// </summary>
        private void BringPlayersBack()
        {
            foreach (PlayableEntity player in playerEntities.Where(player => player.IsDead))
            {
                player.SetDead(false);
                player.playerCollider.enabled = player.wallCheckCollider.enabled = player.bodyCollider.enabled = true;
                player.confineCollider.isTrigger = false;
                player.proximityTrigger.enabled = true;
                player.TransformView.Deactivated = false;
                OnPlayerRespawnEvent(player);
            }
        }

        /// <summary>Each player's role hears the match's moment (a meeting's start, its vote, the game's end).</summary>
        private void ForEachRole(System.Action<Objects.PlayerRoles.GGDRole> hook)
        {
            foreach (PlayableEntity player in playerEntities)
                if (player.PlayerRole != null) hook(player.PlayerRole);
        }

        /// <summary>A player's nickname; its user id while it has none.</summary>
        private string NameOf(string userId) =>
            GetPlayerEntity(userId) is PlayableEntity player && !string.IsNullOrEmpty(player.Nickname) ? player.Nickname : userId;
    }
}
