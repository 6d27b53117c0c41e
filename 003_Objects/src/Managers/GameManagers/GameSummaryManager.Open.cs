using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The lobby's summary of the last game: it takes the summary the game's master sends at the game's end (the
    /// GAME_SUMMARY event), and its panel shows it (the side that won, the mode, a row a player with its role, its
    /// state and its awards, and what the player earned) when the lobby opens it.
    /// </summary>
    public partial class GameSummaryManager
    {
        /// <summary>The summary the lobby shows.</summary>
        public GameSummary Summary => gameSummary;

        private void OnEnable() => PhotonNetwork.NetworkingClient.EventReceived += OnEvent;

        private void OnDisable() => PhotonNetwork.NetworkingClient.EventReceived -= OnEvent;

        private void OnEvent(EventData data)
        {
            if (data.Code != GameManager.GAME_SUMMARY) return;
            var summary = new GameSummary();
            summary.Deserialize((Dictionary<string, object>)data.CustomData);
            SetGameSummary(summary);
        }

        /// <summary>The game's summary is the one the lobby shows next.</summary>
        public void SetGameSummary(GameSummary summary)
        {
            gameSummary = summary;
            dataSet = true;
        }

        /// <summary>The panel shows the last game's summary (none before a game has ended).</summary>
        public void OpenGameSummary()
        {
            if (!dataSet) return;
            RoleType winner = (RoleType)gameSummary.winningRole;
            victoryText.text = winner.GetFaction() switch
            {
                ERoleFaction.Ducks => "The ducks won!",
                ERoleFaction.Crew => gameSummary.taskWin ? "The geese won by their tasks!" : "The geese won!",
                _ => $"The {winner} won!"
            };
            int mode = Array.IndexOf(gameModeNames, ((EGameMode)gameSummary.gameMode).ToString());
            gameModeText.text = mode >= 0 && mode < gameModeNamesTranslations.Length ? TranslationManager.GetTranslation(gameModeNamesTranslations[mode]) : ((EGameMode)gameSummary.gameMode).ToString();

            foreach (Transform parent in playerSummaryParent)
                foreach (Transform row in parent)
                    Destroy(row.gameObject);
            for (int i = 0; i < gameSummary.playerSummaries.Length; i++)
            {
                PlayerSummary player = gameSummary.playerSummaries[i];
                PlayerSummaryUIHandler row = Instantiate(playerSummaryPrefab, playerSummaryParent[i % playerSummaryParent.Length]).GetComponent<PlayerSummaryUIHandler>();
                row.gameObject.SetActive(true);
                row.playerName.text = player.playerName;
                row.playerRole.text = ((RoleType)player.roleType).ToString();
                row.deadBodyImage.SetActive(!player.aliveStatus && !player.leftMidGame);
                row.dcBodyImage.SetActive(player.leftMidGame);
                bool[] awards = { player.taskAward, player.killAward, player.rabbitAward };
                for (int award = 0; award < row.awards.Length; award++)
                    row.awards[award].SetActive(award < awards.Length && awards[award]);
            }

            foreach (Transform token in tokensContainer)
                Destroy(token.gameObject);
            foreach (var (token, count) in tokensEarned ?? new Dictionary<string, int>())
                Instantiate(tokenPrefab, tokensContainer).GetComponentInChildren<TMPro.TMP_Text>().text = $"{token} x{count}";
            silverHandler.SetValue(silverEarned);
            xpHandler.SetValue(xpEarned);

            panel.SetActive(true);
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
            Debug.Log($"[SUMMARY] {victoryText.text} ({gameModeText.text}): " + string.Join(", ", Array.ConvertAll(gameSummary.playerSummaries,
                player => $"{player.playerName} ({(RoleType)player.roleType}, {(player.aliveStatus ? "alive" : "dead")}, {player.numberOfTasks} task(s){(player.taskAward ? ", task award" : "")}{(player.killAward ? ", kill award" : "")})")));
        }

        /// <summary>The panel closes (the summary stays, for the lobby's summary button).</summary>
        public void CloseGameSummary()
        {
            panel.SetActive(false);
            canvasGroup.blocksRaycasts = false;
        }
    }
}
