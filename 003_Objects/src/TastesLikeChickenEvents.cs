/*
 * Applies the tastes-like-chicken mode's events on each client. OnGameModeEventReceive hands the
 * raw object[] payload to one handler per event kind and ignores kinds it does not list. Handlers
 * read payload items by position with hard casts, so a sender must put values in the order and
 * types each handler reads, usually a unique id followed by a priority. Handlers change state
 * through Owner (the mode manager, its stats and setup), through Managers.Sandbox entity lookups
 * and through UI singletons. RespawnPlayer calls RevivePlayer directly for each downed villager,
 * so the revive logic runs on both paths.
 */
using System;
using System.Linq;
using System.Reflection;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.PlayerHandlers;
using CydeVo.Code.Behaviours.EnvInteractables;
using Managers.GameManagers;
using Objects;
using Objects.Enums;
using UnityEngine;
using Managers;

public class TastesLikeChickenEvents : GameModeEvents<TastesLikeChickenManager, ETastesLikeChickenEvent> {
    public override void OnGameModeEventReceive(ETastesLikeChickenEvent _ev, object[] _data) {
        switch (_ev) {
            case ETastesLikeChickenEvent.SET_WINNING_TEAM: {
                SetWinningTeam(_data);
                break;
            }
            case ETastesLikeChickenEvent.DOWN_PLAYER: {
                DownPlayer(_data);
                break;
            }
            case ETastesLikeChickenEvent.REVIVE_PLAYER: {
                RevivePlayer(_data);
                break;
            }
            case ETastesLikeChickenEvent.GRAB_PLAYER: {
                StartDraggingBodyTLC(_data);
                break;
            }
            case ETastesLikeChickenEvent.DROP_PLAYER: {
                StopDraggingPlayerTLC(_data);
                break;
            }
            // respawn stuff
            case ETastesLikeChickenEvent.RESPAWN_PLAYER: {
                RespawnPlayer(_data);
                break;
            }
            case ETastesLikeChickenEvent.START_RESPAWN_TIMER: {
                StartRespawnTimer();
                break;
            }

            case ETastesLikeChickenEvent.STOP_RESPAWN_TIMER: {
                StopRespawnTimer();
                break;
            }

            case ETastesLikeChickenEvent.ADD_TEAM_KILL: {
                AddKillForTeam(_data);
                break;
            }
            case ETastesLikeChickenEvent.SET_SAFE_ZONE: {
                SetSafeZone(_data);
                break;
            }
            case ETastesLikeChickenEvent.ENTER_SAFE_ZONE: {
                EnterSafeZone();
                break;
            }
            case ETastesLikeChickenEvent.EXIT_SAFE_ZONE: {
                ExitSafeZone();
                break;
            }
            case ETastesLikeChickenEvent.SEND_INVISIBILITY_PLAYERS: {
                SetTLCInvisibilityPlayers(_data);
                break;
            }
            case ETastesLikeChickenEvent.SEND_INVISIBILITY_PLAYER_RESPAWN: {
                SetTLCInvisibilityPlayerRespawn(_data);
                break;
            }
        }
    }

    /// <summary>
    /// Opens the end screen with Goose as the winner when the manager's TeamWon is 0, and Villager
    /// otherwise. Awards are fetched before being saved. The extra data is the JSON of the
    /// scroll-time items, the task and stat arguments are null, and the screen is not a reset. Item
    /// 0 must be an int, or the cast throws InvalidCastException.
    /// </summary>
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void SetWinningTeam(object[] _eventData) {
        int now = (int)_eventData[0];
        int winningTeam = ((TastesLikeChickenManager)Owner).TeamWon;
        string[] awards = Awards.GetAwards();
        Awards.SaveAwards();
        Owner.OpenEndGameSpotlightScreen(winningTeam == 0? RoleType.Goose : RoleType.Villager, awards, Newtonsoft.Json.JsonConvert.SerializeObject(Managers.DecorationManager.GetScrollTimeItems()), null, null, false);
    }

    /// <summary>
    /// Payload is the victim's unique id and a priority. Every villager other than the victim is
    /// set Dead, and the victim is set Downed. If the victim's trail target has an entity, that
    /// entity's trail is released and both carry stats are recorded as false.
    /// </summary>
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void DownPlayer(object[] _eventData) {
        int _victimUniqueId = (int)_eventData[0];
        int _eventPriority = (int)_eventData[1];

        ((TastesLikeChickenManager)Owner).PlayersFilteredByTeam(RoleType.Villager).ForEach(pe => {
            if (pe.UniqueId != _victimUniqueId) 
                pe.HealthBehaviour.Health = EHealthState.Dead;
        });
        PlayableEntity victim = Managers.Sandbox.GetEntityFromUniqueId(_victimUniqueId);
        victim.HealthBehaviour.Health = EHealthState.Downed;
        
        // release a held body
        PlayableEntity heldPlayer = victim.PlayerController.PlayerSetup.Trail.Target.Entity;
        if (heldPlayer != null)
        {
            heldPlayer.PlayerController.PlayerSetup.Trail.SetIsUsingTrail(false);
            Owner.Stats.RecordBoolStat(false, EStatID.IsBeingCarried, heldPlayer.ActiveRole);
            Owner.Stats.RecordBoolStat(false, EStatID.IsCarrying, victim.ActiveRole);
        }
    }

    /// <summary>
    /// Does nothing in annexation. Otherwise it resets the victim's health and removes the
    /// Owner-keyed reaper invincibility blocker.
    /// </summary>
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void RevivePlayer(object[] _eventData) {
        if (Owner.IsAnnexation) return;

        int _victimUniqueId = (int)_eventData[0];
        int _eventPriority = (int)_eventData[1];

        PlayableEntity player = Managers.Sandbox.GetEntityFromUniqueId(_victimUniqueId);

        player.HealthBehaviour.ResetHealth();
        player.HealthBehaviour.IsInvincibilityReaperDebuff.RemoveBlocker(Owner);

        ((TastesLikeChickenManager)Owner).PlayersFilteredByTeam(RoleType.Villager).ForEach(pe => {
            // Only the position line is guarded by this if. The Healthy assignment below runs for
            // every villager on the team, not just the victim.
            if (pe.UniqueId == _victimUniqueId) 
                pe.Movement.transform.position = pe.LocationOnGrid.transform.position;
            pe.HealthBehaviour.Health = EHealthState.Healthy;
        });
    }
    
    /// <summary>
    /// Payload is the dragger's id, the victim's id and a priority. The local dragger uses the
    /// possess context's trail, and anyone else uses their own entity's trail.
    /// </summary>
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void StartDraggingBodyTLC(object[] _eventData)
    {
        int _dragUniqueId = (int)_eventData[0];
        int _victimUniqueId = (int)_eventData[1];
        int _eventPriority = (int)_eventData[2];

        Assets.Scripts.PooledBehaviours.Players.PlayerSetup.PlayerTrail selectedTrail;

        
        if (_dragUniqueId == LocalPlayer.UniqueId)
        {
            selectedTrail = UIManager.PossessContext.GetTrail();
        }
        else
        {
            selectedTrail = Managers.Sandbox.GetEntityFromUniqueId(_dragUniqueId).PlayerController.PlayerSetup.Trail;
        }
        Transform trailTransform;

        // The Unity boolean check also treats a destroyed trail as missing. An error is logged and
        // the drag is skipped.
        if (!selectedTrail)
        {
            ((HarpoonComponent)HarpoonComponent.Instance).DebugMessage(LogType.Error, _errorCode: ErrorCode.EntityNotFound, "Managers.GameManagers.TastesLikeChickenManager.TastesLikeChickenEvents.StartDraggingBodyTLC()", $"was unable to find the player with unique ID {_dragUniqueId}");
            return;
        }

        selectedTrail.SetIsUsingTrail(true, false);
      
        Vector3 position = selectedTrail.transform.position;
        Vector3 dirLook = selectedTrail.transform.forward;
        // A priority above 1 aligns the trail head with the trail's rotation and forward. For
        // example, priority 2 uses Head, and priority 1 uses the trail's own transform.
        if (_eventPriority > 1)
        {
        
            trailTransform = selectedTrail.Head;
            trailTransform.rotation = selectedTrail.transform.rotation;
            trailTransform.forward = dirLook;
        }
        else
        {
            trailTransform = selectedTrail.transform;
        }

        // Every collider on the hat-target mask within 7.5 units online, or 5 units offline, gets
        // LanternForceLocation with its own position and the trail position.
        Collider[] potentialTargets = Physics.OverlapSphere(position, Managers.Network.IsOnline ? 7.5F : 5F, Utilities.Layers.MASK_HAT_TARGET);
        int targetCount = potentialTargets.Length;

        for (int i = 0; i < targetCount; i++)
        {
            Collider potentialTargetCollider = potentialTargets[i];
            if (potentialTargetCollider)
            {
                Network.CurrentConnection.LanternForceLocation(potentialTargetCollider.transform.position, position);
            }
        }
        
        PlayableEntity newTarget = Managers.Sandbox.GetEntityFromUniqueId(_victimUniqueId);
        IInteractableDraggable stackDragTarget = newTarget.PlayerController.GetComponent<IInteractableDraggable>();
        selectedTrail.SetTarget(stackDragTarget);
        selectedTrail.PickUpStack(stackDragTarget);
        // The stats index AllPlayableEntities by unique id, so each id must also be a valid list
        // index.
        Owner.Stats.RecordBoolStat(true, EStatID.IsBeingCarried, Managers.Sandbox.AllPlayableEntities[_victimUniqueId].ActiveRole);
        Owner.Stats.RecordBoolStat(true, EStatID.IsCarrying, Managers.Sandbox.AllPlayableEntities[_dragUniqueId].ActiveRole);
    }
    
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void StopDraggingPlayerTLC(object[] _eventData) {
        // null trail target && set no longer using trail
        int _trailUserUniqueId = (int)_eventData[0];
        int _victimUidFromData = (int)_eventData[1];

        Assets.Scripts.PooledBehaviours.Players.PlayerSetup.PlayerTrail selectedTrail = Managers.Sandbox.GetEntityFromUniqueId(_trailUserUniqueId).PlayerController.PlayerSetup.Trail;
        selectedTrail.SetTarget();
        selectedTrail.SetIsUsingTrail(false);
        
        Owner.Stats.RecordBoolStat(false, EStatID.IsBeingCarried, Managers.Sandbox.AllPlayableEntities[_victimUidFromData].ActiveRole);
        Owner.Stats.RecordBoolStat(false, EStatID.IsCarrying, Managers.Sandbox.AllPlayableEntities[_trailUserUniqueId].ActiveRole);
    }
    
    // once player has fully healed
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void RespawnPlayer(object[] _eventData) {
        int _victimUniqueId = (int)_eventData[0];
        int _eventPriority = (int)_eventData[1];

        // respawn all victims of this farmer
        var downedPlayers  =   Owner.PlayersFilteredByRole(RoleType.Villager).Where(p => p.HealthBehaviour.Health == EHealthState.Downed).ToList();
        if (downedPlayers.Count() > 0) {
            string[] respawnJson = new string[downedPlayers.Count()];
            for (int i = 0; i < downedPlayers.Count(); i ++) {
                int vicUid = downedPlayers.ElementAt(i).UniqueId;
                // Each entry serializes the task id, the REVIVE_PLAYER event id and the payload of
                // the uid with priority 1, matching the local RevivePlayer call below.
                respawnJson[i] = Newtonsoft.Json.JsonConvert.SerializeObject(new object[] {
                    (int)UserVisibleTasks.TLCReviveSelf,
                    (int)ETastesLikeChickenEvent.REVIVE_PLAYER,
                    new object[] {vicUid, 1}});
                RevivePlayer(new object[] {vicUid, 1});
                Owner.Stats.RecordBoolStat(true, EStatID.RecentRespawn, RoleType.Villager);
                
                // Has to come after RevivePlayer, which removes the same Owner-keyed blocker. Both
                // durations are set to 3.
                if (Owner.Setup.ReviveInvulnerability) {
                    var healthBehaviour = Managers.Sandbox.AllPlayableEntities[vicUid].HealthBehaviour;
                    healthBehaviour.IsInvincibilityReaperDebuff.AddBlocker(Owner);
                    healthBehaviour.InvincibilityReaperDebuffDuration = 3f;
                    healthBehaviour.InvincibilityReaperDebuffDurationRemaining = 3f;
                }
            }
            
            ((TastesLikeChickenManager)Owner).ReviveMe(respawnJson);
        }
    }
    
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void StartRespawnTimer() {
        // Uses countdown slot 3 for the respawn cooldown. StopRespawnTimer kills that same slot.
        var textInstance = UIManager.Game.GetCustomInGameText();
        textInstance.SetCountdownInstance(textInstance.IngameCountdownInstances[3], ((TastesLikeChickenManager)Owner).Setup.RespawnCooldown);
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void StopRespawnTimer() {
        var textSlots = UIManager.Game.GetCustomInGameText().IngameCountdownInstances;
        UIManager.Game.GetCustomInGameText().KillSpecificInstance(textSlots[3]);
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    public void AddKillForTeam(object[] _eventData) {
        // Payload is the victim's id and a priority. The raw payload is passed on to the HUD
        // before being read here.
        UIManager.Hud.SetGameUI(Owner, _eventData);
        this.Owner.Stats.RecordBoolStat(true, EStatID.IsBeingCarried, RoleType.Villager);

        int _victimUidFromData = (int)_eventData[0];
        int _eventPriority = (int)_eventData[1];

        // sent as another RPC.
        if (Owner.PlayersFilteredByRole(RoleType.Villager).Select(p => p.UniqueId).ToArray().Contains(_victimUidFromData)) {
            UIManager.Game.ShowOtherKillText();
        }
        
        // messy way, but we need to check if the user is a victim in this event again.
        if (!Managers.Sandbox.CheckIfLocalAndGetEntity()) return;
        if (LocalPlayer.Role != RoleType.Villager)
            return;
        
        var textInstance = UIManager.Game.GetCustomInGameText();

        textInstance.SetCountdownInstance(textInstance.IngameCountdownInstances[4], 0);
        textInstance.SetCountdownInstance(textInstance.IngameCountdownInstances[5], ((TastesLikeChickenManager)Owner).Setup.RespawnCooldown);
        if (Managers.Sandbox.FindPlayerFromUniqueId(_victimUidFromData) != null) {
            UIManager.Game.EnableOverheadHealthBar();
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void SetSafeZone(object[] _eventData) {
        int _safeZoneUid = (int)_eventData[0];
        bool _issettingSafeZone = (bool)_eventData[1];

        PlayableEntity player = Managers.Sandbox.GetEntityFromUniqueId(_safeZoneUid);
        // disable stuff for us
        if (!LocalPlayer.IsValid()) return;
        if (_safeZoneUid == LocalPlayer.UniqueId) {
            if (_issettingSafeZone) {
                // we have entered a safe zone
                // dont drop trail but do release held player
                if (player.Playable.EntityType.IsPony()) {
                    // A pony's held player is released while its trail stays in hand.
                    if (player.PlayerController.PlayerSetup.Trail.IsUsingTrail) {
                        player.PlayerController.PlayerSetup.Trail.SetTarget();
                        player.PlayerController.PlayerSetup.Trail.SetIsUsingTrail(false);
                    }
                }
            } else {
                // we have left
                if (LocalPlayer.Role == RoleType.Villager) {
                    LocalPlayer.Entity.HealthBehaviour.IsInvincibilityReaperDebuff.RemoveBlocker("SafeZone");
                }
            }
        } else {
            if (_issettingSafeZone) {
                // they're entering
                if (LocalPlayer.Role == RoleType.Villager) {
                    // Blockers here use the string key "SafeZone", and the remove calls must pass
                    // the same string to match. The durations are set to 999 on entry and to 0 on
                    // exit.
                    player.HealthBehaviour.IsInvincibilityReaperDebuff.AddBlocker("SafeZone", true);
                    player.HealthBehaviour.InvincibilityReaperDebuffDurationRemaining = 999f;
                    player.HealthBehaviour.InvincibilityReaperDebuffDuration = 999f;
                }
            } else {
                // they're exiting
                if (LocalPlayer.Role == RoleType.Villager) {
                    player.HealthBehaviour.IsInvincibilityReaperDebuff.RemoveBlocker("SafeZone");
                    player.HealthBehaviour.InvincibilityReaperDebuffDurationRemaining = 0f;
                    player.HealthBehaviour.InvincibilityReaperDebuffDuration = 0f;
                }
            }
        }
    }

    // safe zone debuff
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void EnterSafeZone() {
        LocalPlayer.Entity.Movement.IsCausingSpeedDebuff.AddBlocker(this);
        LocalPlayer.Entity.Movement.SetDebuffMultipliers(((TastesLikeChickenManager)Owner).Setup.SafeZoneBuffSpeed);
        LocalPlayer.Entity.HealthBehaviour.IsReceivingInvincibilityReaperDebuff.AddBlocker(this);
        
        // only do this if it's the start of the round.
        if (this.Owner.Rounds.CurrentRoundNumber == 1) {
            UIManager.Game.SetRoomText(Language.Get($"{this.Owner.gameObject.name}/EVENTS/ENTER_ZONE"));
            if (!PostCasting.Instance) return;
            PostCasting.Instance.SetRoomText(Language.Get($"{this.Owner.gameObject.name}/EVENTS/ENTER_ZONE"));
        }
        else {
            if (!PostCasting.Instance) return;
            PostCasting.Instance.SetRoomText("The Golden Roost");
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void ExitSafeZone() {
        LocalPlayer.Entity.Movement.IsCausingSpeedDebuff.RemoveBlocker(this);
        LocalPlayer.Entity.Movement.ResetDebuffMultipliers();
        LocalPlayer.Entity.HealthBehaviour.IsReceivingInvincibilityReaperDebuff.RemoveBlocker(this);
                    
        UIManager.Game.SetRoomText("");
        if (!PostCasting.Instance) return;
        PostCasting.Instance.SetRoomText("");
    }

    // let each farmer know the state of the invisfarmer predator.
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void SetTLCInvisibilityPlayers(object[] _eventData) {
        ((TastesLikeChickenManager)Owner).PlayersFilteredByTeam(RoleType.Villager).ForEach(pe => {
            LocalPlayer.Entity.Movement.IsCausingInvisibilityPredatorDebuff.AddBlocker(typeof(TastesLikeChickenManager), pe.HealthBehaviour.Health is EHealthState.Healthy or EHealthState.Injured);
        });
        PostCasting.Instance.SetRoomText(Language.Get($"{this.Owner.gameObject.name}/EVENTS/INVISIBLE_PLAYER"));
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void SetTLCInvisibilityPlayerRespawn(object[] _eventData) {
        LocalPlayer.Entity.Movement.IsCausingInvisibilityPredatorDebuff.RemoveBlocker(typeof(TastesLikeChickenManager));
        if (!PostCasting.Instance) return;
        PostCasting.Instance.SetRoomText("");
    }
}
