using System;
using UnityEngine;

/// <summary>
/// The loaded lobby level: its difficulty range (races) and the conditions that start a game on it
/// (none: the host starts it).
/// </summary>
public class LobbyLevelData : Singleton<LobbyLevelData>
{
    [Serializable]
    public class StartConditions
    {
        /// <summary>The game starts once this many players are in.</summary>
        public int numPlayers;

        /// <summary>Seconds after which the game starts (or its countdown ends).</summary>
        public float startAfterTime;
    }

    public string DifficultyRange;

    [SerializeField]
    private bool hasStartConditions;

    [SerializeField]
    private StartConditions startConditions = new StartConditions();

    public StartConditions GetStartConditions() => hasStartConditions ? startConditions : null;

    public void SetStartConditions(StartConditions conditions)
    {
        hasStartConditions = conditions != null;
        startConditions = conditions ?? new StartConditions();
    }
}
