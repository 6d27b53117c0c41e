using System;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
  /// <summary>
  /// The duck's state as the river and the panel read it, its fall into the acid, and its reset
  /// to where it started.
  /// </summary>
  public partial class MQPlayerController
  {
    public enum PlayerStates
    {
      Active,
      Dead
    }

    private Vector3 spawnPosition;

    /// <summary>Raised when the duck falls into the toxic river.</summary>
    public event Action OnFellInAcid;

    private void Start()
    {
      spawnPosition = transform.localPosition;
      if (master != null && master.ToxicRiver != null)
        master.ToxicRiver.OnToxicRiverEvent += OnToxicRiverEvent;
    }

    public PlayerStates GetState() => isDead ? PlayerStates.Dead : PlayerStates.Active;

    public Collider2D GetCollider() => GetComponent<Collider2D>();

    /// <summary>A duck standing still on the river is taken by the stream.</summary>
    public bool ConditionalCheckInRiver() => !isMoving;

    /// <summary>Back on its start, standing, alive.</summary>
    public void ResetPlayer()
    {
      StopMove();
      transform.localPosition = spawnPosition;
      OnRespawn();
    }

    private void OnToxicRiverEvent(MQToxicRiver.ToxicRiverEvents toxicRiverEvent)
    {
      if (toxicRiverEvent == MQToxicRiver.ToxicRiverEvents.PlayerFellIn)
        OnFellInAcid?.Invoke();
    }
  }
}
