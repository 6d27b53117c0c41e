/*
 * Controls the Mayan bridges through their Animators and colliders. DropBridge places the bridges,
 * disables both colliders, sets bridgeDown, informs an active chase or prop hunt mode and restarts
 * the fall timers. On the master client it also records the task state and sends the event.
 * Update, on the local impostor, advances one timer per bridge and starts a kill sweep when a
 * timer crosses 0.15 s while its bridge is down. ResetBridges clears the animator flags and timers
 * and re-enables the colliders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.Management.GameModeManagers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Rendering;
using Behaviour = UnityEngine.Behaviour;

public class MayanBridgeHandler : Singleton<MayanBridgeHandler>
{
    protected override void Awake()
    {
        base.Awake();
        // Caching the hash avoids hashing the parameter name on every Update and SetBool call.
        this.bridgeDownHash = Animator.StringToHash("bridgeDown");
    }

    /// <summary>
    /// Only the local impostor, outside Prop Hunt, runs the fall timers. Each time the timer of a
    /// dropped bridge crosses 0.15 s, one kill sweep starts. This assumes bridgeAnimators has at most two entries,
    /// matching the timer arrays.
    /// </summary>
    private void Update()
    {
        if (NewMain.localPlayer.role != NewMain.ERole.Impostor)
        {
            return;
        }
        if (NewMain.localPlayer.myGameMode == EGameMode.PropHunt)
        {
            return;
        }
        for (int i = 0; i < this.bridgeAnimators.Length; i++)
        {
            // The timer runs whether or not the bridge is down. The down flag is checked only at
            // the moment of crossing.
            this.timeSinceBridgesFell[i] += Time.deltaTime;
            Debug.Log("Time since bridges fell to east: " + timeSinceBridgesFell[0]);
            Debug.Log("Time since bridges fell to west: " + timeSinceBridgesFell[1]);
            // Crossing test: a previous value of 0.14 and a current value of 0.16 fires once. On
            // the next frame both values are above 0.15, so it does not fire again until the
            // timers are reset.
            if (this.timeSinceBridgesFell[i] >= 0.15f && this.oldTimeSinceBridgesFell[i] < 0.15f && this.bridgeAnimators[i].GetBool(this.bridgeDownHash))
            {
                base.StartCoroutine(this.KillFallingPlayers());
            }
            // Storing the current value makes the next frame's crossing test compare against it.
            this.oldTimeSinceBridgesFell[i] = this.timeSinceBridgesFell[i];
        }
    }

    public void ResetBridges()
    {
        // Only the master client records the task state (0 here, 1 in DropBridge) and sends the
        // sabotage event.
        if (PhotonNetwork.IsMasterClient)
        {
            SabotageManager.Instance.AddOrUpdateTask(PhotonNetwork.CurrentRoom.Name, "Mayan_Bridge", 0, 10f);
            NewMain.localPlayer.SendSabotageDataEvent("Mayan_Bridge", "ResetBridges(Rpc)");
        }
        if (NewMain.localPlayer.myGameMode == EGameMode.PropHunt)
        {
            return;
        }
        // The sounds depend on the first bridge only, which is read through Instance.
        if (Instance.bridgeAnimators[0].GetBool("bridgeDown"))
        {
            BetterSoundsManager.Instance.PlayBetterSound(GameConfigHandler.Instance.ConfigObject.SabotageManagerConfig.MayanBridgeDownCover, base.transform.position, 0.05f, new BetterSoundsManager.BetterSoundOptions(SoundFalloffType.GRAVITY, 30f, base.transform.position));
            BetterSoundsManager.Instance.PlayBetterSound(GameConfigHandler.Instance.ConfigObject.SabotageManagerConfig.MayanBridgeDownEnd, base.transform.position, 0.05f, new BetterSoundsManager.BetterSoundOptions(SoundFalloffType.GRAVITY, 30f, base.transform.position));
        }
        this.ResetBridgeFallTimers();
        for (int i = 0; i < this.bridgeAnimators.Length; i++)
        {
            this.bridgeAnimators[i].SetBool(this.bridgeDownHash, false);
            this.bridgeAnimators[i].SetBool("shakeTrap", false);
            // Rebind returns the animator to its default state after the flags are cleared.
            this.bridgeAnimators[i].Rebind();
        }
        MayanBridgeHandler.Instance.bridgeColliders[0].gameObject.SetActive(true);
        MayanBridgeHandler.Instance.bridgeColliders[1].gameObject.SetActive(true);
        Debug.Log("Resetting bridge ColliderY");
        this.timeSinceBridgesFell[0] = 0f;
        this.timeSinceBridgesFell[1] = 0f;
        // With both arrays zeroed, the next crossing happens 0.15 s later. Since bridgeDown was
        // just cleared, that crossing starts no sweep.
        Array.Clear(this.oldTimeSinceBridgesFell, 0, this.oldTimeSinceBridgesFell.Length);
    }

    public void DropBridge(int index)
    {
        if (PhotonNetwork.IsMasterClient)
        {
            SabotageManager.Instance.AddOrUpdateTask(PhotonNetwork.CurrentRoom.Name, "Mayan_Bridge", 1, 10f);
            NewMain.localPlayer.SendSabotageDataEvent("Mayan_Bridge", "DropBridge(Rpc)");
        }
        // Only a SheriffChaseMode or PropHuntMode is told the drop time. Any other ModeUpdater, or
        // none, is skipped.
        ModeUpdater modeUpdater = (ModeUpdater)GameModeSabotageHandler.GetFirstManagerOfType(ParticularRuleSabotage.EnabledManagerType.ModeUpdater);
        if (modeUpdater != null)
        {
            SheriffChaseMode sheriffChaseMode = modeUpdater as SheriffChaseMode;
            if (sheriffChaseMode != null)
            {
                sheriffChaseMode.SetMayanBridgeTimer(Time.time);
            }
            else
            {
                PropHuntMode propHuntMode = modeUpdater as PropHuntMode;
                if (propHuntMode != null)
                {
                    propHuntMode.SetMayanBridgeTimer(Time.time);
                }
            }
        }
        MayanBridgeHandler.Instance.bridgeColliders[0].gameObject.SetActive(false);
        MayanBridgeHandler.Instance.bridgeColliders[1].gameObject.SetActive(false);
        Debug.Log("DropBridge(int index)");
        this.ResetBridgeFallTimers();
        Array.Clear(this.oldTimeSinceBridgesFell, 0, this.oldTimeSinceBridgesFell.Length);
        // All bridges are first parked at NewMain.SpecialIslandPos, then the chosen bridge and the
        // other one are moved to the origin. With two bridges, both end at the origin.
        for (int i = 0; i < this.bridgeAnimators.Length; i++)
        {
            this.bridgeAnimators[i].gameObject.transform.position = NewMain.SpecialIslandPos;
        }
        this.bridgeAnimators[index].gameObject.transform.position = Vector3.zero;
        // Example: index 1 gives otherIndex 0 and index 0 gives 1. Any index above 1 also pairs
        // with 0.
        int otherIndex = (index == 0) ? 1 : 0;
        this.bridgeAnimators[otherIndex].gameObject.transform.position = Vector3.zero;
        this.bridgeAnimators[index].SetBool(this.bridgeDownHash, true);
        if (NewMain.localPlayer != null)
        {
            Debug.Log("Player is local, making bridge shake...");
            this.bridgeAnimators[index].SetBool("shakeTrap", true);
        }
        // In Prop Hunt only the chosen bridge goes down. Otherwise both do.
        if (NewMain.localPlayer.myGameMode == EGameMode.PropHunt)
        {
            return;
        }
        this.bridgeAnimators[otherIndex].SetBool(this.bridgeDownHash, true);
    }

    private void ResetBridgeFallTimers()
    {
        for (int i = 0; i < this.timeSinceBridgesFell.Length; i++)
        {
            this.timeSinceBridgesFell[i] = 0f;
        }
        Debug.Log("New reseted timeSinceBridgesFell: " + JsonConvert.SerializeObject(this.timeSinceBridgesFell));
    }

    private IEnumerator KillFallingPlayers()
    {
        Debug.Log("Fell to the abyss!");
        // Three circles of radius 7, three units left of bridge 0 and spaced 4.5 units apart
        // vertically, each return at most one overlapping collider or null.
        Collider2D[] deathChecks = new Collider2D[3]
        {
            Physics2D.OverlapCircle(new Vector3(this.bridgeAnimators[0].transform.position.x - 3f, this.bridgeAnimators[0].transform.position.y + 4.5f, 0f), 7f, LayerMask.GetMask("Player", "Player New", "BodyColliders(New)")),
            Physics2D.OverlapCircle(new Vector3(this.bridgeAnimators[0].transform.position.x - 3f, this.bridgeAnimators[0].transform.position.y, 0f), 7f, LayerMask.GetMask("Player", "Player New", "BodyColliders(New)")),
            Physics2D.OverlapCircle(new Vector3(this.bridgeAnimators[0].transform.position.x - 3f, this.bridgeAnimators[0].transform.position.y - 4.5f, 0f), 7f, LayerMask.GetMask("Player", "Player New", "BodyColliders(New)"))
        };
        Collider2D[] checks = deathChecks;
        // A player found by more than one circle is passed to DropPlayerOnBridge once per circle.
        for (int i = 0; i < checks.Length; i++)
        {
            Collider2D deathCheck = checks[i];
            if (deathCheck)
            {
                NewMain player = deathCheck.GetComponent<NewMain>();
                if (player)
                {
                    this.DropPlayerOnBridge(player);
                }
            }
        }
        // The coroutine never waits, so StartCoroutine runs the whole sweep inside the calling
        // Update.
        yield break;
    }

    public void DropPlayerOnBridge(PlayableEntity playerToDrop)
    {
    }

    private int bridgeDownHash;

    public Animator[] bridgeAnimators;

    [SerializeField]
    private Collider2D[] bridgeColliders;

    /// <summary>
    /// One entry per bridge, indexed by Update with the animator index.
    /// </summary>
    public float[] timeSinceBridgesFell = new float[2];

    private float[] oldTimeSinceBridgesFell = new float[2];
}
