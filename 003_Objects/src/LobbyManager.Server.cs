using System;
using System.Collections;
using Managers.GameManagers;
using UnityEngine;

/// <summary>The lobby's reaction to the game's servers being down.</summary>
public partial class LobbyManager
{
    /// <summary>Raised when an action fails because the servers are down.</summary>
    public event Action OnServerDownFailure;

    /// <summary>After a frame, fails the action in progress if the servers are still down: the lobby is told.</summary>
    public IEnumerator FailIfServerDown()
    {
        yield return null;
        if (!GameManager.IsServerDown) yield break;
        Debug.LogWarning("The game's servers are down");
        OnServerDownFailure?.Invoke();
    }
}
