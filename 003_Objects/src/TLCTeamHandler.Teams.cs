using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The team the slot belongs to: its players (id to name), how many it takes, and the adding and removing of players.</summary>
public partial class TLCTeamHandler
{
    [SerializeField] private int maxPlayers = 4;

    /// <summary>The team's players: each player's name by id.</summary>
    public readonly Dictionary<string, string> Teams = new Dictionary<string, string>();

    public int TeamId => teamId;

    /// <summary>Whether the team took the player it was given last (it had room).</summary>
    public bool CanGenerate { get; private set; }

    /// <summary>
    /// The player joins the team when it has room (then onAdded hears of it, and with react the slot
    /// shows the player).
    /// </summary>
    public void AddItem(string playerId, Action<string> onAdded = null, bool react = false)
    {
        CanGenerate = Teams.ContainsKey(playerId) || Teams.Count < maxPlayers;
        if (!CanGenerate)
            return;
        Teams[playerId] = playerId;
        if (react)
            SetPlayer(playerId);
        onAdded?.Invoke(playerId);
    }

    /// <summary>The player leaves the team; with removeTeam the team's slot goes too.</summary>
    public void RemovePlayer(string playerId, bool removeTeam)
    {
        Teams.Remove(playerId);
        if (removeTeam)
            Destroy(gameObject);
        else if (this.playerId == playerId)
            SetPlayer(string.Empty);
    }
}
