using TMPro;
using UnityEngine;

/// <summary>
/// A team entry on the TLC teams panel: the team's name and the player's slot. The entry's object
/// is named after its player (the panel finds players by it).
/// </summary>
public class TLCTeamObjectHandler : MonoBehaviour
{
    [SerializeField] private TMP_Text teamNameText;
    [SerializeField] private TLCTeamHandler playerSlot;

    public void Initialize(string teamName, int teamId, string playerId, string playerName)
    {
        gameObject.name = playerId;
        if (teamNameText != null)
            teamNameText.text = teamName;
        if (playerSlot != null)
            playerSlot.Initialize(teamId, playerId, GetComponentInParent<TLCTeamsPanelHandler>(), playerName);
    }
}
