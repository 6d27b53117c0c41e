using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The game's end as the players see it: the sides that won, the win screen (the spotlight the mode opens, with the
    /// awards the local player earned), the game's summary handed to every client in the room for its lobby, and the
    /// geese lost reported to the backend.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The network event code that carries the game's summary (GameSummary.Serialize) to every player in the room.</summary>
        public const byte GAME_SUMMARY = 151;

        /// <summary>The kills each player (by user id) made in the game under way.</summary>
        private readonly Dictionary<string, int> gameKills = new Dictionary<string, int>();

        private void CountKill(bool isKillerKnown, PlayableEntity killer, PlayableEntity killed)
        {
            if (killer != null && killer != killed)
                gameKills[killer.UserID] = gameKills.TryGetValue(killer.UserID, out int kills) ? kills + 1 : 1;
        }

        /// <summary>
        /// The game has ended with the side's win (the master client): the winning side is marked, the game's summary goes
        /// to everyone, the mode opens its win screen and the geese lost are reported.
        /// </summary>
        private void ShowGameEnd(RoleType winner)
        {
            System.Array.Clear(winningPlayers, 0, winningPlayers.Length);
            winningPlayers[winner.GetTeamIndex()] = true;

            List<PlayableEntity> players = GetListPlayers();
            Debug.Log($"[MATCH] The winners: {string.Join(", ", players.Where(IsWinner).Select(player => NameOf(player.UserID)))}");
            RaiseEventForAll(GAME_SUMMARY, MakeGameSummary(winner, players).Serialize());
            gameKills.Clear();

            string[] awards = Awards.GetAwards();
            Awards.SaveAwards();
            GameModeManager mode = FindObjectOfType<GameModeManager>();
            if (mode != null)
                mode.OpenEndGameSpotlightScreen(winner, awards, string.Empty, null, null, false);
            else if (TransitionScreen.HasInstance)
                TransitionScreen.Instance.SpotLightScreen(false, winner, awards, string.Empty);

            // The main manager's geese-lost manager reports them (a match staged without the main manager has none).
            if (MainManager.HasInstance && MainManager.I.geeseLostManager != null)
                StartCoroutine(AddGeeseLostCoroutine());
        }

        /// <summary>Whether the player's role plays for the side that won.</summary>
        private bool IsWinner(PlayableEntity player) =>
            player.PlayerRole != null && winningPlayers[player.PlayerRole.RoleType.GetTeamIndex()];

        /// <summary>
        /// The game's summary: each player's name, role, tasks done, kills, whether it lives, and its awards (the most
        /// tasks done, the most kills); the side that won, by its tasks or not, and the mode.
        /// </summary>
        private GameSummary MakeGameSummary(RoleType winner, List<PlayableEntity> players)
        {
            int TasksDone(PlayableEntity player) =>
                player.TryGetComponent(out EntityTaskComponent tasks) ? tasks.tasks.Count(task => task != null && task.IsCompleted) : 0;
            int Kills(PlayableEntity player) => gameKills.TryGetValue(player.UserID, out int kills) ? kills : 0;
            int mostTasks = players.Select(TasksDone).DefaultIfEmpty().Max();
            int mostKills = players.Select(Kills).DefaultIfEmpty().Max();
            // The geese's tasks, pooled (as the match counts them for the geese's win).
            var geeseTasks = players.Where(player => player.PlayerRole != null && player.PlayerRole.IsCrewmate)
                .Select(player => player.GetComponent<EntityTaskComponent>()).Where(tasks => tasks != null).SelectMany(tasks => tasks.tasks).ToList();
            return new GameSummary
            {
                winningRole = (int)winner,
                gameMode = (int)gameModeType,
                taskWin = winner == RoleType.Goose && geeseTasks.Count > 0 && geeseTasks.All(task => task.IsCompleted),
                matchId = Photon.Pun.PhotonNetwork.CurrentRoom != null ? Photon.Pun.PhotonNetwork.CurrentRoom.Name : string.Empty,
                playerSummaries = players.Select(player => new PlayerSummary
                {
                    actorId = player.GetActorNumber().ToString(),
                    playerName = NameOf(player.UserID),
                    roleType = (int)(player.PlayerRole != null ? player.PlayerRole.RoleType : RoleType.None),
                    numberOfTasks = TasksDone(player),
                    numberOfKills = Kills(player),
                    taskAward = mostTasks > 0 && TasksDone(player) == mostTasks,
                    killAward = mostKills > 0 && Kills(player) == mostKills,
                    aliveStatus = player.IsAlive,
                }).ToArray(),
            };
        }
    }
}
