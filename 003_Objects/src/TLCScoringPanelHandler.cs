/*
 * Routes score events to the team score entry whose sibling index matches the given team index. It
 * resets every entry, keeping only some of them, and refreshes each team slot in the scene against
 * the players currently in the game.
 */
using Managers.GameManagers;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;

public class TLCScoringPanelHandler : MonoBehaviour
{
    [SerializeField] private Handlers.SettingsHandler.RoleSquareHandler gamemodeRolePrefab;
    public Image[] highlights;
    public Color activeColor;
    public Color inactiveColor;

    public TLCTeamScoreHandler[] teams;

    public bool wasInitialized;

    public void RemoveLifeFromTeam(int teamIndex)
    {
        // Matching is by position under the parent transform, not by array order, and an index
        // with no match is ignored.
        TLCTeamScoreHandler team = System.Array.Find(teams, t => t.transform.GetSiblingIndex() == teamIndex);
        if (team != null)
            team.RemoveLife();
    }

    public void AddKillForTeam(int teamIndex)
    {
        TLCTeamScoreHandler team = System.Array.Find(teams, t => t.transform.GetSiblingIndex() == teamIndex);
        if (team != null)
            team.AddKill();
    }

    public void AddDownForTeam(int teamIndex)
    {
        TLCTeamScoreHandler team = System.Array.Find(teams, t => t.transform.GetSiblingIndex() == teamIndex);
        if (team != null)
            team.AddDown();
    }

    public void TogglePanel(bool state)
    {
        foreach (UnityEngine.UI.Outline outline in GetComponentsInChildren<UnityEngine.UI.Outline>())
        {
            outline.enabled = state;
            outline.GetComponent<UnityEngine.UI.Shadow>().enabled = state;
        }
    }

    public void SortTeams()
    {
        // Copies the game's players so the lookups below work on their own dictionary; with no
        // players, the Max call below throws.
        System.Collections.Generic.Dictionary<string, PlayerController> remainingPlayers = new System.Collections.Generic.Dictionary<string, Handlers.GameHandlers.PlayerHandlers.PlayerController>();
        foreach (System.Collections.Generic.KeyValuePair<string, PlayerController> player in GameManager.Instance.players)
        {
            remainingPlayers.Add(player.Key, player.Value);
        }

        // The highest altNumber is taken as the team count, and each value is also printed. A
        // count of 0 or 1 switches the role square to the survivor title and sprite.
        int teamCount = remainingPlayers.Max(t => { print(t.Value.altNumber); return t.Value.altNumber; });

        if (teamCount == 1 || teamCount == 0)
        {
            gamemodeRolePrefab.titleText.text = "SURVIVOR";
            gamemodeRolePrefab.icon.sprite = gamemodeRolePrefab.SurvivorSprite;
        }

        foreach (UnityEngine.UI.ScrollRect scrollrect in gameObject.GetComponentsInChildren<UnityEngine.UI.ScrollRect>())
        {
            // A vertical scrollbar value of 1 scrolls each list to its top.
            scrollrect.verticalScrollbar.value = 1;
        }

        // FindObjectsOfType searches the whole scene, not just this panel. A slot whose player is
        // gone gets an empty id, which SetPlayer shows as the "..." placeholder.
        foreach (TLCTeamHandler team in FindObjectsOfType<TLCTeamHandler>())
        {
            if (!remainingPlayers.ContainsKey(team.playerId))
                team.playerId = string.Empty;

            string playerId = team.playerId;
            string playerNameStr = remainingPlayers.ContainsKey(team.playerId) ? remainingPlayers[team.playerId].Name : string.Empty;

            team.SetPlayer(playerId, playerNameStr);
        }
    }

    /// <summary>
    /// Each entry gets its array position as its team count, and SetTeamCount destroys entries
    /// given 0, 1, or 5 and above. With six entries, only positions 2 to 4 remain.
    /// </summary>
    public void ResetScores()
    {
        int i = 0;
        foreach (TLCTeamScoreHandler score in teams)
        {
            score.ResetScores();
            score.SetTeamCount(i);
            ++i;
        }
    }
}
