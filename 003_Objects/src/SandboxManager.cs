/*
 * Runs the sandbox game mode for the local client. The lifecycle calls (preload, load, start,
 * stop, unload, rounds and meetings) set up and tear down the settings handler, the player
 * settings menu, the gamepad bind, the events module and a god-mode blocker. The per-frame and
 * fixed updates watch gamepads, a stuck trail and nearby swappable entities. OnGameModePreload has
 * to run before load and start, because it fills setup and the UI fields that start uses without
 * null checks. Swapping is gated by CanSwapToEntity and carried out by SwapToNextEntity.
 * swapToEntityIndex is reset to 0 on meeting end, deaths, quits and the local server entity's role
 * change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Managers;

public partial class SandboxManager : GameModeManager, IGameMode, IGameModeUpdatable, IGameModeFixedUpdatable, IGameModeWithRounds, IGameModeWithMeetings {
    /// <summary>
    /// Backing delegate for OnHUDVisibilityChanged. It is invoked with false at round start and
    /// with true at round stop and game stop. The null-conditional invoke makes having no
    /// subscribers harmless.
    /// </summary>
    private Action<bool> onHUDVisibilityChanged;
    /// <summary>
    /// Created on the first load with Owner set to this manager, and set to null on unload so the
    /// next load builds a fresh one. OnGameModeEventReceive dereferences it, so events are only
    /// expected between a load and the following unload.
    /// </summary>
    private SandboxEvents eventsModule;
    private Handlers.GameHandlers.GameModeSetup_Sandbox setup;

    /// <summary>
    /// Radius in world units within which OnGameModeFixedUpdate counts a swappable entity as close
    /// enough to show the gamepad bind.
    /// </summary>
    private const float PLAYER_SETTINGS_CONTROLLER_INTERACTION_DISTANCE = 2f;
    private const float PLAYER_SETTINGS_CONTROLLER_BIND_OFFSET = 50f;
    /// <summary>
    /// Largest alpha step per fixed update for the bind, so a full fade from 0 to 1 or back takes
    /// ten fixed steps.
    /// </summary>
    private const float PLAYER_SETTINGS_CONTROLLER_BIND_FADE_SPEED = .1f;

    private GameModeUI_Sandbox sandboxGameModeUI;
    private Handlers.Sandbox.SandboxSettingHandler sandboxSettingHandler;
    private SandboxPlayerSettingsMenu sandboxPlayerSettingsMenu;
    private CanvasGroup sandboxPlayerSettingsControllerBind;
    /// <summary>
    /// Index into Managers.Sandbox.AllPlayableEntities that CanSwapToEntityLocal reads. An index at
    /// or past the end counts as no entity, which makes the check false.
    /// </summary>
    private int swapToEntityIndex;
    private bool displayControllerBind;
    /// <summary>
    /// Nearest swappable entity within the interaction radius. It is recomputed each fixed update,
    /// and OnPlayerSpecialDeath clears it at once if that entity dies or leaves.
    /// </summary>
    private Handlers.GameHandlers.PlayerHandlers.PlayableEntity lastClosestEntity;
    /// <summary>
    /// Flipped by ToggleDisableSandboxHUD and exposed through IsSandboxHUDDisabled.
    /// </summary>
    private bool disableSandboxHUD;

    /// <summary>
    /// The add and remove accessors forward to the private delegate, so outside code can subscribe
    /// but only this class can raise the event.
    /// </summary>
    public event Action<bool> OnHUDVisibilityChanged {
        add { onHUDVisibilityChanged += value; }
        remove { onHUDVisibilityChanged -= value; }
    }

    /// <summary>
    /// Cap on AIToSpawnCount used by CanSpawnDummyGoose. A count of 15 or more refuses the spawn.
    /// </summary>
    public const int CST_MAX_AIS_TO_SPAWN = 15;
    public const float MAX_DISTANCE_FROM_NAV_POINT = .8f;

    
    /// <summary>
    /// Returns true only if the spawn budget allows it and at least one nav point outside safe
    /// zones can be reached by an unobstructed line from the local entity. Online, both the
    /// connection's replication count and the gossip room's count must be under 15. Offline, at
    /// least one PonySpawn waypoint path must exist. For example, with AIToSpawnCount at 15 the
    /// method logs and returns false before any linecast.
    /// </summary>
    public bool CanSpawnDummyGoose() {
        List<Vector3> potentialNavPoints = Utilities.General.GetAllNavPointsNotInSafeZones();
        if (Utilities.Network.IsConnectedToNetwork) {
            if (Managers.Network.CurrentConnection.GossipReplication.AIToSpawnCount >= CST_MAX_AIS_TO_SPAWN) {
                Managers.Network.CurrentConnection.AppendLogLine($"Goose limit reached {Managers.Network.CurrentConnection.GossipReplication.AIToSpawnCount}, can't spawn dummy.", LogType.Log);
                return false;
            }
            
            GossipRoom spiderRoom = Managers.Connection.GossipRoom;
            spiderRoom.GetListsForKeys(out string[] aiKeys, out AISpawnInfo[] aiSpawnData);

            if (spiderRoom.GossipReplication.AIToSpawnCount >= CST_MAX_AIS_TO_SPAWN) {
                Managers.Connection.DebugLogger.Log($"Goose limit reached {spiderRoom.GossipReplication.AIToSpawnCount}, can't spawn dummy (Spider).", LogType.Log);
                return false;
            }
        } else {
            List<AIWaypointPath> paths = new List<AIWaypointPath>();
            Handlers.GameHandlers.SpawnHandler_AIWaypointPath.GetAllPathsOfTypes(ref paths, new AIWaypointType[] { AIWaypointType.PonySpawn });
            if (paths.Count <= 0) {
                return false;
            }
        }

        // Returns early on an empty list, so no linecasts run.
        if (potentialNavPoints.IsEmpty()) {
            return false;
        }

        // Keeps only the nav points whose straight line from the local entity's position hits
        // nothing on the map mask. A point behind a wall is dropped.
        potentialNavPoints = potentialNavPoints.Where(np =>
            !Physics.Linecast(PlayerManager.LocalEntity.Movement.transform.position, np, out var hitInfo,
                Utilities.Layers.MASK_MAP)).ToList();

        return !potentialNavPoints.IsEmpty();
    }

    /// <summary>
    /// An entity can be swapped to when it is not null, has a health behaviour, is not dead, is a
    /// goose type, is not remotely controlled and is not the local entity. The null checks come
    /// first so the later member accesses never run on null.
    /// </summary>
    public bool CanSwapToEntity(Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity) {
        if (entity == null || entity.HealthBehaviour == null || entity.HealthBehaviour.Health == EHealthState.Dead || !entity.Playable.EntityType.IsGoose()) {
            return false;
        }

        if (entity.Playable.IsControlledRemotely)
            return false;

        if (entity == PlayerManager.LocalEntity) {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Refuses while the local trail is stuck to a player. Otherwise it checks the entity at
    /// swapToEntityIndex. With three entities and index 3, null is passed and the result is false.
    /// </summary>
    public bool CanSwapToEntityLocal() {
        if (PlayerManager.LocalEntity.PlayerController.PlayerSetup.Trail.IsStuckToAPlayer) {
            return false;
        }

        return CanSwapToEntity(swapToEntityIndex < Managers.Sandbox.AllPlayableEntities.Count
            ? Managers.Sandbox.AllPlayableEntities[swapToEntityIndex]
            : null);
    }

    private void OpenLocalPlayerSettingsMenu() {
        if (sandboxPlayerSettingsMenu.IsOpen) return;
        sandboxPlayerSettingsMenu.OpenLocalPlayerMenu();
    }
    
    /// <summary>
    /// Possesses the nearest entity other than the local one. It uses neither swapToEntityIndex nor
    /// CanSwapToEntity. A pony target also needs a clear sphere cast of radius 0.2 against the map
    /// visual mask, while other entity types are accepted through walls. With no candidate, nothing
    /// happens.
    /// </summary>
    public void SwapToNextEntity() {
        List<Handlers.GameHandlers.PlayerHandlers.PlayableEntity> potentialTargets;

        
        potentialTargets = Managers.Sandbox.AllPlayableEntities
            .Where(pe =>
            {
                Vector3 directionBetween = (pe.Movement.transform.position - PlayerManager.LocalEntity.Movement.transform.position);
                
                if (pe == PlayerManager.LocalEntity)
                    return false;

                if (pe.Playable.EntityType.IsPony())
                    if (Physics.SphereCast(PlayerManager.LocalEntity.Movement.transform.position,
                            .2f, directionBetween.normalized, out RaycastHit _, directionBetween.magnitude,
                            Utilities.Layers.MASK_MAP_VISUAL))
                        return false;

                return true;
            }).ToList();

        

        // Sorting by squared distance gives the same order as sorting by distance, without the
        // square root.
        potentialTargets = potentialTargets.OrderBy(pe => (pe.Movement.transform.position - PlayerManager.LocalEntity.Movement.transform.position).sqrMagnitude).ToList();

        if (potentialTargets.Count > 0) {
            // The target takes over the current body's velocity before possession, so movement
            // continues with the same momentum.
            potentialTargets[0].Movement.Rigidbody.velocity = PlayerManager.LocalEntity.Movement.Rigidbody.velocity;

            // Both positions are read before Possess so that the old body's position is the one
            // recorded. They are then passed to Teleport as the from and to points.
            Vector3 lastEntityPos = PlayerManager.LocalEntity.Movement.transform.position;
            Vector3 newEntityPos = potentialTargets[0].Movement.transform.position;
            LocalPlayer.Possess(potentialTargets[0].Movement);
            LocalPlayer.Entity.Movement.Teleport(lastEntityPos, newEntityPos);
            
            // OnPossess is called on the target's movement only after possession and the teleport
            // have both run.
            potentialTargets[0].Movement.OnPossess();
        }
    }

    /// <summary>Another entity than the local one, alive, may be swapped to.</summary>
    private bool CanEntityBeSwappedTo(Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity) {
      return entity != null && entity != PlayerManager.LocalEntity && CanSwapToEntity(entity);
    }

    
    /// <summary>
    /// True if at least one entity passes CanEntityBeSwappedTo. An empty entity list gives false.
    /// </summary>
    public bool CanAnyEntityBeSwappedTo() {
        return Managers.Sandbox.AllPlayableEntities.Any(CanEntityBeSwappedTo);
    }

    
    /// <summary>
    /// Applies the local player's microphone mute and master-volume mute from the RPC player
    /// record. It does nothing when the local id is not in the room. It also resets the popup log
    /// context when the setup uses the global chat server.
    /// </summary>
    public void OnLobbySettingsUpdate() {
        // mute or unmute specific things based on settings for the lobby
        if (Managers.Rpc.IsPlayerInRoom(LocalPlayer.UniqueId)) {
            bool muteMicrophone = Managers.Rpc.GetPlayer(LocalPlayer.UniqueId).IsMuted;
            Managers.Rpc.MuteInputAudio(muteMicrophone);

            bool muteMasterVol = Managers.Rpc.GetPlayer(LocalPlayer.UniqueId).IsMutedVolumeMaster;
            AudioManager.SetMasterMute(muteMasterVol);
        }

        if (setup.UseGlobalChatServer) {
            UIManager.Popups.PopupLog.ResetContext();
        }
    }

    // turn the sandbox hud on and off
    private void ToggleDisableSandboxHUD() {
        // The flag flips locally first, and the broadcast goes out reliably to all targets. The
        // reader callback negates what it reads, so with disableSandboxHUD now true it returns
        // false.
        disableSandboxHUD = !disableSandboxHUD;
        // Scheduled rather than sent immediately. The sent value is the new flag state.
        Managers.Rpc.ScheduleCallback(() => {
            Managers.Connection.BroadcastDataAndInvokeFunction(Objects.Enums.EPlayerConnectionFlags.Reliable,
                (reader, info) => {
                    bool toggletarget = (bool) reader[0];
                    toggletarget = !toggletarget;
                    return new object[] {toggletarget};
                }, params_in: new object[] {disableSandboxHUD},
                RpcTarget.All);
        });
    }

    
    /// <summary>
    /// Runs every frame. It locks movement for a non-pony whose trail is stuck, adds the gamepad
    /// component once and keeps a pony's settings menu open.
    /// </summary>
    public void OnGameModeUpdate() {
     
        if (!PlayerManager.LocalEntity.Playable.EntityType.IsPony() && PlayerManager.LocalEntity.PlayerController.PlayerSetup.Trail.IsStuckToAPlayer) {
            // The lock is keyed to this manager, so it can only be lifted by RemoveBlocker with
            // the same owner.
            PlayerManager.LocalEntity.Movement.IsLocked.AddBlocker(this);
        }

        int controllers = InputManager.Instance.GamepadCount;
        // we have connected a controller to the game
        if (controllers > 0 && InputManager.Instance.gameObject.GetComponent<ConnectInputControllerBehavior>() == null) {
            // add component for compatability here
            InputManager.Instance.gameObject.AddComponent<ConnectInputControllerBehavior>();
        }
        
        // Called every frame for a pony. OpenLocalPlayerSettingsMenu returns early while the menu
        // is open, so the menu opens once and reopens after being closed.
        if (PlayerManager.LocalEntity.Playable.EntityType.IsPony()) {
            OpenLocalPlayerSettingsMenu();
        }
        
    }

    
    /// <summary>
    /// The local player's settings bind shows (fading in) while an entity it may swap to is close enough, and
    /// fades out otherwise.
    /// </summary>
    public void OnGameModeFixedUpdate() {
        // Nothing fades if the bind is missing or there is no local entity.
        if (sandboxPlayerSettingsControllerBind == null || PlayerManager.LocalEntity == null) return;
        Vector3 position = PlayerManager.LocalEntity.transform.position;
        // Keeps swappable entities within 2 units, takes the nearest, and gets null when none
        // qualify. For example, entities at 1.5 and 1.9 give the one at 1.5, and one at 2.5 is
        // ignored.
        lastClosestEntity = Managers.Sandbox.AllPlayableEntities
            .Where(entity => CanEntityBeSwappedTo(entity) && Vector3.Distance(entity.transform.position, position) <= PLAYER_SETTINGS_CONTROLLER_INTERACTION_DISTANCE)
            .OrderBy(entity => Vector3.Distance(entity.transform.position, position))
            .FirstOrDefault();
        // The bind only shows while a gamepad is connected.
        displayControllerBind = lastClosestEntity != null && InputManager.Instance.GamepadCount > 0;
        // MoveTowards steps the alpha by at most 0.1 toward the target. An alpha of 0.35 heading
        // toward 1 becomes 0.45.
        sandboxPlayerSettingsControllerBind.alpha = Mathf.MoveTowards(sandboxPlayerSettingsControllerBind.alpha, displayControllerBind ? 1f : 0f,
            PLAYER_SETTINGS_CONTROLLER_BIND_FADE_SPEED);
    }

    #region Game Mode Functionality
    
    /// <summary>The mode's setup, with the settings panel, the player's settings menu and its bind that it holds.</summary>
    public void OnGameModePreload() {
        // Loads the sandbox setup and copies out the settings handler, the settings menu and its
        // bind, which later lifecycle calls use.
        setup = LoadSetup<Handlers.GameHandlers.GameModeSetup_Sandbox>();
        sandboxSettingHandler = setup.sandboxSettingHandler;
        sandboxPlayerSettingsMenu = setup.sandboxPlayerSettingsMenu;
        sandboxPlayerSettingsControllerBind = setup.sandboxPlayerSettingsControllerBind;
    }
    
    /// <summary>
    /// Keeps the first UI that casts to GameModeUI_Sandbox. If the cast fails the field stays null,
    /// and the next load tries again. The events module is created only once, but its OnLoad runs
    /// on every load.
    /// </summary>
    public void OnGameModeLoad(GameModeUI _ui) {
        if (sandboxGameModeUI == null) {
            sandboxGameModeUI = _ui as GameModeUI_Sandbox;
        }

        if (eventsModule == null) {
            eventsModule = new SandboxEvents {
                Owner = this
            };
        }
        eventsModule.OnLoad();

        // this hud is nearly always gone in this mode.
        UIManager.Hud.HudGroup.SetVisible(false);
    }

    
    /// <summary>
    /// Clears possession before hiding the possess context. The settings handler is shut down
    /// null-safely, while the menu is closed without a check. Clearing eventsModule makes the next
    /// load create a new one.
    /// </summary>
    public void OnGameModeUnload() {
        // get rid of the possession stuff.
        ClearPossessContext();
        UIManager.PossessContext.gameObject.SetActive(false);
        
        sandboxSettingHandler?.ForceShutDown();

        sandboxPlayerSettingsMenu.CloseSettingsPanel();
        GameManager.MainSetup.ClearClonedNetworkEntity();
        
        eventsModule = null;
    }


    
    /// <summary>
    /// Starts with god mode on through a blocker keyed to this manager, hides the HUD, enables the
    /// setting objects, initializes the UI from setup and registers Callback. Online, it may apply
    /// the host's settings and initialize the modded word.
    /// </summary>
    public void OnGameModeStart() {
        UIManager.Hud.HudGroup.SetVisible(false);
        PlayerManager.LocalEntity.HealthBehaviour.IsGodmode.AddBlocker(this);
        sandboxSettingHandler.EnableObjects();

        sandboxGameModeUI.Initialize(this, setup);
        sandboxGameModeUI.RoomName.text = setup.RoomName;
        setup.AddListener(Callback);
        UIManager.Hud.HudGroup.SetVisible(false);

        // network setup
        if (Managers.Network.IsOnline) {
            UIManager.Hud.HudGroup.SetVisible(false);
            GameManager.ToggleHUD(false);

            if (setup.UseHostsSettings) {
                UIManager.Hud.UIMicrophoneImage.displaysDebugData = true;
                sandboxSettingHandler.HandleHostSettings();
                if (Managers.Network.IsHost) {
                    // On the host with host settings, the listener registered above is removed
                    // again and the mute dictionary is cleared before the settings are sent after
                    // a Wait of 50.
                    setup.ClearListener(Callback);
                    setup.ClearPlayerMuteDict();
                    Utilities.GameUtilities.Wait(50, () =>
                    {
                        setup.SendSettingsToServer();
                    });
                }
            }
            
            if (setup.UseModdedWord) {
                Managers.Word.Initialize(setup.ModdedWord);
            }
        }
        
        // Paired with the unsubscribe in OnGameModeStop. A second start without a stop in between
        // would add the handler twice, because multicast delegates keep duplicates.
        InputManager.Instance.OnGamepadAdded += OnGamepadAdded;
    }

    
    /// <summary>The game is over: the players' settings go, the setup's listener and the gamepad's are dropped, the HUD shows again.</summary>
    public void OnGameModeStop() {
        setup.ClearListener(Callback);
        InputManager.Instance.OnGamepadAdded -= OnGamepadAdded;
        sandboxPlayerSettingsMenu.CloseSettingsPanel();
        // Pairs with the AddBlocker calls in OnGameModeStart and OnRoundStop, all keyed to this
        // manager.
        PlayerManager.LocalEntity.HealthBehaviour.IsGodmode.RemoveBlocker(this);
        onHUDVisibilityChanged?.Invoke(true);
    }
    #endregion
    
    #region Round Related
    
    /// <summary>
    /// God mode is lifted during rounds and restored by OnRoundStop, so players are only vulnerable
    /// while a round runs.
    /// </summary>
    public void OnRoundStart(bool _isFirstRound) {
        onHUDVisibilityChanged?.Invoke(false);
        PlayerManager.LocalEntity.HealthBehaviour.IsGodmode.RemoveBlocker(this);
    }

    
    public void OnRoundStop() {
        PlayerManager.LocalEntity.HealthBehaviour.IsGodmode.AddBlocker(this);

        onHUDVisibilityChanged?.Invoke(true);
    }
    #endregion

    
    /// <summary>A meeting closes the player's settings and the possession.</summary>
    public void OnMeetingStart() {
        sandboxPlayerSettingsMenu.CloseSettingsPanel();
        ClearPossessContext();
    }

    
    /// <summary>
    /// Resets the swap index, so the next local swap check starts at the first entity.
    /// </summary>
    public void OnMeetingStop() {
        swapToEntityIndex = 0;
    }
    
    
    /// <summary>
    /// Reconnection and spectator data are ignored in this mode.
    /// </summary>
    public void OnReconnectGame(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {
    }
    
    
    public void OnReconnectLocalPlayer(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {
       
    }
    
    
    public void OnReconnectOtherPlayers(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data) {
    }
    
    
    public void OnSpectatorInfoReceived(Assets.Scripts.Managers.ConnectionManagers.SpectatorInfo _data, object[] _additionalData) {
    }
    
    
    /// <summary>
    /// Deaths and quits both go through OnPlayerSpecialDeath with EDeathReason.None, so all three
    /// clear the same swap state.
    /// </summary>
    public void OnPlayerDeath(bool _isKillerKnown, Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killer,
        Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed) {
        OnPlayerSpecialDeath(_killed, EDeathReason.None);
    }

    
    public void OnPlayerQuit(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _leaver) {
        OnPlayerSpecialDeath(_leaver, EDeathReason.None);
    }
    
    
    /// <summary>The entity that is gone is no longer the closest one to swap to, nor the next one.</summary>
    public void OnPlayerSpecialDeath(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed,
        EDeathReason _deathReason) {
        if (_killed == lastClosestEntity)
            lastClosestEntity = null;
        // The index resets whoever died, because the entity list it points into may have changed.
        swapToEntityIndex = 0;
    }
    
    /// <summary>
    /// Forwards straight to the events module, which is null before the first load and after an
    /// unload.
    /// </summary>
    public void OnGameModeEventReceive(ESandboxEvent _ev, object[] _data) {
        eventsModule.OnEventReceive(_ev, _data);
    }

    /// <summary>
    /// Only acts when the changed player is the server entity and is the local entity. It then
    /// resets the swap index, clears possession and disables the player's controls.
    /// </summary>
    public override void OnPlayerRoleChanged(Handlers.GameHandlers.PlayerHandlers.PlayableEntity player) {
        if (!player.IsServer) return;
        if (player != LocalPlayer.Entity) return;
        
        swapToEntityIndex = 0;

        // clear swap context
        ClearPossessContext();

        // disable all player controller components
        player.PlayerController.PlayerSetup.PlayerControls.enabled = false;
    }

    public override void OpenEndGameSpotlightScreen(RoleType winnerRole, string[] awards, string winExtraData,
        Dictionary<string, Dictionary<byte, int>> tasksCompleted, object[] playerEndStats, bool isReset) {
        base.OpenEndGameSpotlightScreen(winnerRole, awards, winExtraData, tasksCompleted, playerEndStats, isReset);
    }

    public System.Boolean IsSandboxHUDDisabled() => this.disableSandboxHUD;

    public Handlers.Sandbox.SandboxSettingHandler GetSandboxSettingHandler() => this.sandboxSettingHandler;
    
    public SandboxPlayerSettingsMenu GetSandboxPlayerSettingsMenu() => this.sandboxPlayerSettingsMenu;

    public GameModeUI_Sandbox GetGameModeUISandbox() => this.sandboxGameModeUI;
    
    public Handlers.GameHandlers.GameModeSetup_Sandbox GetGameModeSetup() => this.setup;
    
    /// <summary>
    /// Builds a SandboxInfo whose only data are the starting role and one random spawn position per
    /// Environment setting option, keyed by the option's ShortDescription. If no Environment entry
    /// exists, Array.Find gives null and the SettingsOptions access throws. Two options with the
    /// same ShortDescription make Dictionary.Add throw ArgumentException.
    /// </summary>
    public static Objects.SandboxInfo GenerateSandboxInfo(RoleType startingRole) {
        
        // keys: tpos
        Dictionary<string, TransformObject> optionKeysToTPos = new Dictionary<string, TransformObject>();
        foreach (var tPosKeys in Array.Find(Managers.GameSetup.Current.Settings,
                         (SettingsSO so) => so.SettingsID == ESettingsID.Environment).SettingsOptions
                     ) {
            List<Vector2> tPosOptions = new List<Vector2>();
            foreach (var tPos in tPosKeys.GetValues<Vector2>()) {
                tPosOptions.Add(tPos);
            }
                
            // The randomly picked Vector2 is halved, so an option value of (4, -2) becomes (2,
            // -1).
            optionKeysToTPos.Add(tPosKeys.ShortDescription, new TransformObject {
                position = ((Vector2)Utilities.General.GetRandomItemInList(tPosOptions) * .5f)
            });
        }

        // Every other flag is false and every collection is empty. Only startingRole and
        // RoleSpawnOptions carry data.
        Objects.SandboxInfo info = new Objects.SandboxInfo {
            startingRole = startingRole,
            RandomRoleSpawns = false,
            RoleChanges = new Dictionary<RoleType, int>(),

            TaskSpawnChange = false,
            TransformTaskLevel = false,
            TaskLevel = new Dictionary<TaskType, float>(),

            ItemVanish = false,
            GooseVanish = false,

            SpeedChanges = false,
            DisableSpeedCaps = false,
            RolesNotToSpawn = Array.Empty<TransformObject>(),

            StartGooseSpawn = false,
            RoleStartingKeys = Array.Empty<string>(),
            RoleSpawnOptions = optionKeysToTPos,

            StartPigSpawn = false,
            TaskStartingKeys = Array.Empty<string>(),
            TaskSpawnOptions = new Dictionary<string, List<Vector2>>(),

            ObjectVanish = false,
            ObjectVanishTimes = new List<sbyte>(),

            LobbyPeasants = false,

            RandomEggCount = false,

            BaseWalkSpeed = -1,
            BaseSprintMultiplier = -1,
        };

        return info;
    }

}
