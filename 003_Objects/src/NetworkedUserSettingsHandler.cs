using System.Collections.Generic;
using UnityEngine;

/// <summary>The local user's settings kept with the network session: the users they blocked.</summary>
public class NetworkedUserSettingsHandler : MonoBehaviour
{
    private readonly HashSet<string> blockedUsers = new HashSet<string>();

    public void AddBlockedUser(string playerId) => blockedUsers.Add(playerId);

    public bool IsBlocked(string playerId) => blockedUsers.Contains(playerId);
}
