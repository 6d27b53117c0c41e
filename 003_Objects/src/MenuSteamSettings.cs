using System;
using UnityEngine;

/// <summary>The menu's Steam match being set up: its lobby and map.</summary>
public class MenuSteamSettings : MonoBehaviour
{
    /// <summary>A Steam match's settings.</summary>
    [Serializable]
    public class MatchSettings
    {
        /// <summary>Whether the player is in the match's lobby.</summary>
        public bool _inLobby;
        /// <summary>The Steam lobby id; 0 while there is no lobby.</summary>
        public ulong _idLobby;
        public EMap _mapId;
    }

    /// <summary>The live settings object of the menu, or null outside it.</summary>
    public static MenuSteamSettings Instance { get; private set; }

    /// <summary>The match being set up, or null before one is.</summary>
    public MatchSettings SettingsMatch;

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
