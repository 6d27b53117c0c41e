using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

/// <summary>Sends the map's events to every client and keeps their state here.</summary>
public class GodEventManager : MonoBehaviour
{
    /// <summary>The event code of a cuckoo egg's new stage.</summary>
    public const byte EVENT_CHE_FLE_STAGE = 161;

    public static GodEventManager Instance { get; private set; }

    private readonly Dictionary<int, int> eggStages = new Dictionary<int, int>();

    private void Awake() => Instance = this;

    /// <summary>The stage the egg has reached (0 before any).</summary>
    public int GetEggStage(int eggIndex) => eggStages.TryGetValue(eggIndex, out int stage) ? stage : 0;

    /// <summary>The egg reached a stage: kept here and sent to the other clients.</summary>
    public void Event_CheFle_Stage(int eggIndex, int stage)
    {
        eggStages[eggIndex] = stage;
        PhotonNetwork.RaiseEvent(EVENT_CHE_FLE_STAGE, new object[] { eggIndex, stage },
            new RaiseEventOptions { Receivers = ReceiverGroup.Others }, SendOptions.SendReliable);
    }
}
