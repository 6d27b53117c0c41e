using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// A player of the sabotage maps: its role, whether it is alive, the mode it plays, its tasks' durations;
/// and the map's light and fog, which the sabotages change.
/// </summary>
public partial class NewMain : PlayableEntity
{
    public enum ERole
    {
        Crewmate,
        Impostor
    }

    private static NewMain local;

    /// <summary>The local player (the one this client controls).</summary>
    public static NewMain localPlayer => local != null ? local : local = FindObjectsOfType<NewMain>().FirstOrDefault(p => p.IsMine);

    /// <summary>Set once the room's settings reached this client.</summary>
    public static bool configSyncRecieved;

    /// <summary>Where objects of the map are parked out of play.</summary>
    public static Vector3 SpecialIslandPos = new Vector3(0f, -1000f, 0f);

    /// <summary>How much the map's light is lowered (0 none), and the fog's opacity.</summary>
    public static float LowerLight { get; private set; }
    public static float FogOpacity { get; private set; }

    /// <summary>Raised when the light or the fog changes.</summary>
    public static event Action LightChanged;

    /// <summary>Raised with a sabotage's name and its data when a player sends it.</summary>
    public static event Action<string, string> SabotageDataSent;

    public ERole role;
    public bool alive = true;
    public EGameMode myGameMode;

    /// <summary>Each task's duration (seconds), by task name.</summary>
    public Dictionary<string, float> tasksDurations = new Dictionary<string, float>();

    public static void ApplyLowerLight(float amount)
    {
        LowerLight = amount;
        LightChanged?.Invoke();
    }

    public static void ChangeFogOpacity(float opacity)
    {
        FogOpacity = opacity;
        LightChanged?.Invoke();
    }

    /// <summary>The task's duration as the settings give it (0 when they give none).</summary>
    public float GetRawTasksDuration(string task) => tasksDurations.TryGetValue(task, out float duration) ? duration : 0f;

    /// <summary>Sends a sabotage's data to the room.</summary>
    public void SendSabotageDataEvent(string sabotage, string data) => SabotageDataSent?.Invoke(sabotage, data);

    /// <summary>A player entity (of the plain kind, sub type 0).</summary>
    public override EEntityType GetEntityType() => EEntityType.Player;

    public override byte GetEntitySubType() => 0;
}
