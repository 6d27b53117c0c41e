/*
 * Runs the torches-off sabotage on the Mayan map. StartSabotage informs an active chase or prop
 * hunt mode, relights and then turns off every torch, switches to the warlock torch post effect
 * and new occlusion values, and stamps the start time. Update resets the torches once that stamp
 * is older than the TorchesOff duration, and unloading a room resets them too. EndTorchesSabotage
 * closes the fix panels, fades weather and light, relights torches and restores the occlusion
 * values.
 */
using System;
using System.Linq;
using DevHandlers;
using DG.Tweening;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.Management.GameModeManagers;
using Photon.Pun;
using Second;
using UnityEngine;

public class MayanTorchHandler : Singleton<MayanTorchHandler>
{
    protected override void Awake()
    {
        // Subscribed before base.Awake and removed in OnDestroy, so a destroyed handler gets no
        // further unload calls from this subscription.
        TaskManager.OnUnloadRoom += this.OnEndGame;
        base.Awake();
    }

    protected override void OnDestroy()
    {
        TaskManager.OnUnloadRoom -= this.OnEndGame;
        base.OnDestroy();
    }

    private void OnEndGame()
    {
        MayanTorchHandler.Instance.ResetTorches(true);
    }

    private void Update()
    {
        // Nothing runs until the config sync has arrived and PlayerLightsHandler exists. The
        // duration is read from the local player.
        if (!NewMain.configSyncRecieved || PlayerLightsHandler.Instance == null)
        {
            return;
        }
        // Example: a sabotage at time 100 with a duration of 30 resets the torches once Time.time
        // passes 130.
        if (Time.time - this.timeSinceLastTorchSabotage > NewMain.localPlayer.GetRawTasksDuration("TorchesOff"))
        {
            MayanTorchHandler.Instance.ResetTorches(true);
        }
    }

    public void StartSabotage()
    {
        ModeUpdater modeUpdater = (ModeUpdater)GameModeSabotageHandler.GetFirstManagerOfType(ParticularRuleSabotage.EnabledManagerType.ModeUpdater);
        if (modeUpdater != null)
        {
            SheriffChaseMode sheriffChaseMode = modeUpdater as SheriffChaseMode;
            if (sheriffChaseMode != null)
            {
                sheriffChaseMode.SetMayanLightsTimer(Time.time);
            }
            else
            {
                PropHuntMode propHuntMode = modeUpdater as PropHuntMode;
                if (propHuntMode != null)
                {
                    propHuntMode.SetMayanLightsTimer(Time.time);
                }
            }
        }
        // Relighting first puts every torch in the same on state before all of them are switched
        // off.
        this.ResetTorches(false);
        Debug.Log("Mayan Torch Sam: StartSabotage");
        for (int i = 0; i < MayanTorchHandler.Instance.torches.Length; i++)
        {
            // The flag passed to TurnOff is true for a dead local player.
            MayanTorchHandler.Instance.torches[i].torch.TurnOff(!NewMain.localPlayer.alive);
        }
        PlayerLightsHandler.EnableWarlockPostTorches();
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").EffectColor = Color.white;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").OffsetFactor = 0.25f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").RadiusScale = 4.9f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").Intensity = 5.15f;
        // This stamp is what Update compares with the TorchesOff duration.
        this.timeSinceLastTorchSabotage = Time.time;
    }

    public void ResetTorches(bool gameStart = true)
    {
        // -1 replaces the sabotage start stamp. Only StartSabotage sets a real time again.
        this.timeSinceLastTorchSabotage = -1f;
        for (int i = 0; i < MayanTorchHandler.Instance.torches.Length; i++)
        {
            MayanTorchHandler.Instance.torches[i].torch.TurnOn(false);
        }
        ImpostorPanelHandler.Instance.LockButtons(false);
        NewMain.ApplyLowerLight(0f);
    }

    public void CloseTorchLightPanel()
    {
        for (int i = 0; i < MayanTorchHandler.Instance.torches.Length; i++)
        {
            // Pairs without a fix panel are skipped. For the rest, the panel transform is reset
            // before the panel closes.
            if (MayanTorchHandler.Instance.torches[i].torchFixPanel)
            {
                MayanTorchHandler.Instance.torches[i].torch.panelMove.ResetTransform();
                MayanTorchHandler.Instance.torches[i].torchFixPanel.ClosePanel();
            }
        }
    }

    public void EndTorchesSabotage(bool endGame)
    {
        this.CloseTorchLightPanel();
        RainHandler.Instance.FadeRain(2f);
        RainHandler.Instance.FadeThunder(2f);
        PlayerLightsHandler.Instance.FadeAmbientLightIncrease(1f, 3f);
        // At game end every torch is lit locally. Otherwise an RPC to all clients relights only
        // torches at least 20 units from the local player: a torch 25 units away is relit, one 10
        // units away is not.
        if (endGame)
        {
            for (int i = 0; i < MayanTorchHandler.Instance.torches.Length; i++)
            {
                MayanTorchHandler.Instance.torches[i].torch.TurnOn(!NewMain.localPlayer.alive);
            }
        }
        else
        {
            for (int j = 0; j < MayanTorchHandler.Instance.torches.Length; j++)
            {
                if (Vector3.Distance(NewMain.localPlayer.transform.position, MayanTorchHandler.Instance.torches[j].torch.transform.position) >= 20f)
                {
                    // The RPC carries the local player's view id and whether that player is dead.
                    MayanTorchHandler.Instance.torches[j].torch.GetComponent<PhotonView>().RPC("TurnOnTorch", RpcTarget.All, new object[]
                    {
                        NewMain.localPlayer.gameObject.GetPhotonView().ViewID,
                        !NewMain.localPlayer.alive
                    });
                }
            }
        }
        PlayerLightsHandler.DisableWarlockPostTorches();
        if (AmbientHandler.Instance && AmbientHandler.Instance.Birds)
        {
            AmbientHandler.Instance.Birds.SetActive(true);
        }
        // These occlusion values replace the ones StartSabotage set.
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").EffectColor = new Color32(7, 17, 35, byte.MaxValue);
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").OffsetFactor = 2.4f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").RadiusScale = 2f;
        EffectsManager.Instance.effect.effects.First((GlowEffect x) => x.id == "Ambient Occlusion").Intensity = 1.5f;
    }

    public TorchPair[] torches;

    public float timeSinceLastTorchSabotage;
    public float torchSabotageLength;


    [Serializable]
    public class TorchPair
    {
        public MayanTorch torch;

        public FixMayanLights torchFixPanel;
    }
}
