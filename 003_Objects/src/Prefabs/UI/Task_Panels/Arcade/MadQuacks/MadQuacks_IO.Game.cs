using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>
/// The round's state as the river and the other pieces read it, and the pieces they look up on
/// the panel.
/// </summary>
public partial class MadQuacks_IO
{
    public enum GameState
    {
        Stopped,
        InProgress
    }

    [SerializeField] private GameObject[] riverStreamSprites = new GameObject[0];

    // Set while a round runs; cleared when the player dies.
    private bool isPlaying;

    // Set while a reset comes from the panel itself rather than from completing the task.
    private bool _isResetByStartOrStopTask;

    private static Action onResetEvent;

    // The panel completes its own task.
    private MadQuacks_IO manager => this;

    /// <summary>Raised each time a round is reset.</summary>
    public static event Action OnResetEvent
    {
        add { onResetEvent -= value; onResetEvent += value; }
        remove => onResetEvent -= value;
    }

    public GameState GameSystemState => isPlaying ? GameState.InProgress : GameState.Stopped;

    public MQToxicRiver ToxicRiver => toxicRiver;

    private void Start()
    {
        OnResetGame += () => onResetEvent?.Invoke();
    }

    public MQVehicle[] GetVehicles() => vehicles;

    public MQMiddleBarrier[] GetMiddleBarriers() => GetComponentsInChildren<MQMiddleBarrier>(true);

    /// <summary>The frames of the river's stream, shown one at a time.</summary>
    public GameObject[] GetRiverStreamSprites() => riverStreamSprites;
}
