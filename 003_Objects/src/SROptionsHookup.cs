/*
 * Routes debug-option commands published on the UniRx MessageBroker to local actions or Photon
 * requests. Init must run before any command takes effect. It subscribes one handler per command
 * type and keeps every subscription in one CompositeDisposable. Local handlers copy SROptions
 * values into the claw machine manager or the room's custom properties, edit PlayerPrefs,
 * disconnect, or raise main-manager flags. Most host commands only send an admin event code to the
 * master client. Running Init twice adds a second subscription per type, so each command would
 * then run twice.
 */
using System;
using Cinemachine;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using SharedContent;
using Assets.Scripts.APIs.Photon;
using Random = UnityEngine.Random;
public class SROptionsHookup
{
    /// <summary>
    /// Collects every subscription Init makes, so disposing it detaches all handlers together.
    /// </summary>
    private CompositeDisposable _disposables = new CompositeDisposable();

    public void Init()
    {
        #region General
        
        // Each handler runs when a message of exactly that type is published to the default
        // broker, on the publisher's thread.
        MessageBroker.Default.Receive<OnSetClawMachineConfigCommand>()
            .Subscribe(_ => SetClawMachineConfig())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnSimulateDisconnectCommand>()
            .Subscribe(_ => SimulateDisconnect())
            .AddTo(_disposables);
        
        MessageBroker.Default.Receive<OnSimulateDisconnectFromVoiceServiceCommand>()
            .Subscribe(_ => SimulateDisconnectFromVoiceService())
            .AddTo(_disposables);
        
        // This is the only subscription that reads its message; it passes the carried tutorial
        // state on.
        MessageBroker.Default.Receive<OnSetTutorialStateCommand>()
            .Subscribe(_ => SetTutorialStateCommand(_.state))
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnClearTutorialPopupPrefCommand>()
            .Subscribe(_ => ClearTutorialPopupPref())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnClearMovementPopupPrefCommand>()
            .Subscribe(_ => ClearMovementPopupPref())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnTeleportPlayersToMeCommand>()
            .Subscribe(_ => TeleportPlayersToMeCommand())
            .AddTo(_disposables);
        #endregion
        
        #region Host Commands

        // Every command below becomes an admin event for the master client, except super speaker,
        // super listener and the sabotage config, which act locally or on the room.
        MessageBroker.Default.Receive<OnForcefullyEndGameCommand>()
            .Subscribe(_ => ForcefullyEndGameCommand())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnForcefullyKillOthersCommand>()
            .Subscribe(_ => ForcefullyKillOthersCommand())
            .AddTo(_disposables);
        
        MessageBroker.Default.Receive<OnForcefullyKickOthersCommand>()
            .Subscribe(_ => ForcefullyKickOthersCommand())
            .AddTo(_disposables);
        
        MessageBroker.Default.Receive<OnForcefullyTakeHostCommand>()
            .Subscribe(_ => ForcefullyTakeHostCommand())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnForcefullyCallMeetingCommand>()
            .Subscribe(_ => ForcefullyCallMeetingCommand())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnTriggerHuntsCommand>()
            .Subscribe(_ => TriggerHuntsCommand())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnRevealAllRolesCommand>()
            .Subscribe(_ => RevealAllRolesCommand())
            .AddTo(_disposables);
                
        MessageBroker.Default.Receive<OnShowSuperSpeakerCommand>()
            .Subscribe(_ => ShowSuperSpeakerCommand())
            .AddTo(_disposables);

        MessageBroker.Default.Receive<OnShowSuperListenerCommand>()
            .Subscribe(_ => ShowSuperListenerCommand())
            .AddTo(_disposables);
        
        MessageBroker.Default.Receive<OnApplySabotageConfigCommand>()
            .Subscribe(_ => ApplySabotageConfig())
            .AddTo(_disposables);
        
        #endregion
    }

    /// <summary>
    /// Sends the code as a reliable Photon event with no payload to the master client alone, so the
    /// code by itself names the request. Because it is not cached, players who join later never get
    /// it.
    /// </summary>
    private void RaiseAdminEvent(byte adminRequestCodes)
    {
        var raiseEventOptions = new RaiseEventOptions
        {
            CachingOption = EventCaching.DoNotCache,
            Receivers = ReceiverGroup.MasterClient
        };
        
        PhotonNetwork.RaiseEvent(adminRequestCodes, null, raiseEventOptions, SendOptions.SendReliable);
    }

    /// <summary>
    /// Copies the four claw options from the current SROptions into a fresh config, passes it to
    /// the claw machine manager, then logs them.
    /// </summary>
    private void SetClawMachineConfig()
    {
        var config = new ClawMachineConfig
        {
            multiClawMachineModeEnabled = SROptions.Current.MultiClawMachineModeEnabled,
            maximumAvailablePausesPerClawMachine = SROptions.Current.MaximumAvailablePausesPerClawMachine,
            speedToPauseClawMachineInSeconds = SROptions.Current.SpeedToPauseClawMachineInSeconds,
            activeClawConfig = SROptions.Current.ActiveClawConfig
        };
        ClawMachineManager.Instance.SetClawMachineConfig(config);

        SDebug.Log($"MultiClawMachineModeEnabled: {SROptions.Current.MultiClawMachineModeEnabled}");
        SDebug.Log($"MaximumAvailablePausesPerClawMachine: {SROptions.Current.MaximumAvailablePausesPerClawMachine}");
        SDebug.Log($"SpeedToPauseClawMachineInSeconds: {SROptions.Current.SpeedToPauseClawMachineInSeconds}");
        SDebug.Log($"ActiveClawConfig: {SROptions.Current.ActiveClawConfig}");
    }

    /// <summary>
    /// Uses Photon's client-side disconnect, so disconnect callbacks run as for any local
    /// disconnect.
    /// </summary>
    private void SimulateDisconnect()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// Only logs; nothing about voice is touched.
    /// </summary>
    private void SimulateDisconnectFromVoiceService()
    {
        SDebug.Log("Not multiplayer - not disconnecting from voice service");
    }

    /// <summary>
    /// Being async void, it returns to the broker at the first await, and nothing awaits its
    /// result.
    /// </summary>
    private async void SetTutorialStateCommand(EClippyTutorialState state)
    {
        const string message = "Restart app after change?";

        // The question is fixed English while the two button labels are localized.
        var confirm = await ConfirmUtils.Show(message, SLocalization.GetText("Confirm"), 
            SLocalization.GetText("Cancel"), LoadingCanvas.Instance, 50, "IntroScene");

        // Confirming writes the state first and then restarts; cancelling leaves both untouched.
        if (confirm)
        {
            FirebaseDatabaseManager.Instance.SetTutorialState(state);

            AppUtilities.RestartGame();
        }
    }

    private void ClearTutorialPopupPref()
    {
        // Deletes the key outright, unlike the movement popup pref, which is overwritten with 0.
        PlayerPrefs.DeleteKey(PPKeys.TutorialCachedPopupId);
    }

    private void ClearMovementPopupPref()
    {
        // Writing 0 and deleting read the same to a GetInt with no default, since GetInt then
        // returns 0.
        PlayerPrefs.SetInt(PPKeys.PopupId, 0);
    }

    public void TeleportPlayersToMeCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.TeleportPlayersToMe);
    }

    public void ForcefullyEndGameCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.ForcefullyEndGame);
    }

    private void ForcefullyKillOthersCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.ForcefullyKillOthers);
    }
    
    private void ForcefullyKickOthersCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.ForcefullyKickOthers);
    }
    
    private void ForcefullyTakeHostCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.ForcefullyTakeHost); // This is actually treated as kicking host
    }

    public void ForcefullyCallMeetingCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.ForcefullyCallMeeting);
    }
    
    public void TriggerHuntsCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.TriggerHunts);
    }

    public void RevealAllRolesCommand()
    {
        RaiseAdminEvent(AdminRequestCodes.RevealAllRoles);
    }

    public void ShowSuperSpeakerCommand()
    {
        // The admin's super speaker option is shown (the game panel's toggle).
        Managers.MainManager.I.showSuperSpeaker = true;
        // The flag is set before the event fires so listeners read true; with no listeners,
        // ?.Invoke does nothing.
        Managers.MainManager.I.OnSuperSpeakerChange?.Invoke();
    }

    public void ShowSuperListenerCommand()
    {
        // Mirrors the super speaker command with the listener flag and its own event.
        Managers.MainManager.I.showSuperListener = true;
        Managers.MainManager.I.OnSuperListenerChange?.Invoke();
    }
    
    /// <summary>
    /// Gathers the time limit, the V2 bonus and one chance per known sabotage type into a single
    /// table, then sends it to the current room.
    /// </summary>
    private void ApplySabotageConfig()
    {
        // Hashtable here is Photon's type from ExitGames.Client.Photon, which SetCustomProperties
        // takes.
        var config = new Hashtable()
        {
            { RoomProperties.SabotageTimeLimit, SROptions.Current.SabotageTimeLimit },
            { RoomProperties.V2Bonus, SROptions.Current.DebugV2Percentage }
        };
        // Add throws on a duplicate key, so AllSabotages must not list a type twice, and no chance
        // key may equal the two keys above.
        foreach (var sabotageType in Constants.Current.AllSabotages)
        {
            // Maps a sabotage type to its room property key; a type without one falls to null and
            // gets no entry.
            var key = sabotageType switch
            {
                ESabotageType.BurnAlive => RoomProperties.BurnAliveChance,
                ESabotageType.FreezeAlive => RoomProperties.FreezeAliveChance,
                ESabotageType.MakeThemBlind => RoomProperties.MakeThemBlindChance,
                ESabotageType.OxygenDepleted => RoomProperties.OxygenDepletedChance,
                ESabotageType.PowerOutage => RoomProperties.PowerOutageChance,
                ESabotageType.ReactorMeltDown => RoomProperties.ReactorMeltDownChance,
                ESabotageType.ShockAlive => RoomProperties.ShockAliveChance,
                ESabotageType.FakeVisor => RoomProperties.FakeVisorChance,
                _ => null
            };

            if (key != null)
            {
                // Picks the debug chance for the same type; a type mapped above but missing here
                // would get no entry either.
                switch(sabotageType)
                {
                    case ESabotageType.BurnAlive:
                    {
                        config.Add(key, SROptions.Current.DebugBurnAliveChance);
                        break;
                    }
                    case ESabotageType.FreezeAlive:
                    {
                        config.Add(key, SROptions.Current.DebugFreezeAliveChance);
                        break;
                    }
                    case ESabotageType.MakeThemBlind:
                    {
                        config.Add(key, SROptions.Current.DebugMakeThemBlindChance);
                        break;
                    }
                    case ESabotageType.OxygenDepleted:
                    {
                        config.Add(key, SROptions.Current.DebugOxygenDepletedChance);
                        break;
                    }
                    case ESabotageType.PowerOutage:
                    {
                        config.Add(key, SROptions.Current.DebugPowerOutageChance);
                        break;
                    }
                    case ESabotageType.ReactorMeltDown:
                    {
                        config.Add(key, SROptions.Current.DebugReactorMeltDownChance);
                        break;
                    }
                    case ESabotageType.ShockAlive:
                    {
                        config.Add(key, SROptions.Current.DebugShockAliveChance);
                        break;
                    }
                    case ESabotageType.FakeVisor:
                    {
                        config.Add(key, SROptions.Current.DebugFakeVisorChance);
                        break;
                    }
                }
            }
        }
        
        // CurrentRoom is null outside a room, so the client must be in one; Photon then syncs the
        // properties to the room's other clients.
        PhotonNetwork.CurrentRoom.SetCustomProperties(config);
    }
}
