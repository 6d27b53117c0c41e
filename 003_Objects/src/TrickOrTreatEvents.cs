/*
 * Applies the trick-or-treat mode's events on each client. Each event kind goes to a handler that
 * reads its positional object[] payload with hard casts. Handlers look up entities through the
 * Sandbox manager by unique id and change movement locks, buffs, trails, visuals and roles, with
 * some steps limited to the host or to the local player. Blockers are keyed by this handler, by
 * the manager type or by an entity, and must be removed under the same key.
 */
using System.Reflection;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Objects;
using Objects.Enums;
using UnityEngine;
using Managers;

public class TrickOrTreatEvents : GameModeEvents<TrickOrTreatManager, ETrickOrTreatEvent> {
    public override void OnGameModeEventReceive(ETrickOrTreatEvent _ev, object[] _data) {
        switch (_ev) {
            case ETrickOrTreatEvent.MEETING_TURN_THRALL: {
                MeetingTurnThrall(_data);
                break;
            }
            case ETrickOrTreatEvent.MORPH_INTO_MUMMY: {
                MorphIntoMummy(_data);
                break;
            }
            case ETrickOrTreatEvent.LATCH_ONTO_VILLAGER: {
                LatchOntoVillager(_data);
                break;
            }
            case ETrickOrTreatEvent.SEND_MONSTER: {
                StoreChosenMonster(_data);
                break;
            }
            case ETrickOrTreatEvent.LAST_PEASANT: {
                SetLastPeasantMode(_data);
                break;
            }
            case ETrickOrTreatEvent.DRTURDUCKEN_SCENT: {
                AddDrTurduckenScentArrow(_data);
                break;
            }
            case ETrickOrTreatEvent.DRTURDUCKENS_MONSTER_SPEED_BOOST: {
                TurduckenMonsterSpeedBoost(_data);
                break;
            }
            case ETrickOrTreatEvent.DRTURDUCKENS_MONSTER_WALL_HIT: {
                TurduckenMonsterWallHit(_data);
                break;
            }
        }
    }

    /// <summary>
    /// Payload is the scary player's id, the target's id and a priority. The host points the
    /// target's arrow at the scary player's position as it is now, not as that player moves later.
    /// </summary>
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void MeetingTurnThrall(object[] _eventData) {
        int _scaryPlayerUniqueId = (int)_eventData[0];
        int _targetPlayerUniqueId = (int)_eventData[1];
        int _eventPriority = (int)_eventData[2];

        PlayableEntity targetPlayer = Managers.Sandbox.GetEntityFromUniqueId(_targetPlayerUniqueId);

        // set agent destination to the killer
        if (Network.IsHost) {
            targetPlayer.PlayerController.PlayerArrowBehaviour.SetCommand(ArrowBehaviour.ECommand.Assigned);
            targetPlayer.PlayerController.PlayerArrowBehaviour.SetArrowFind(Managers.Sandbox.GetEntityFromUniqueId(_scaryPlayerUniqueId).Movement.transform.position);
        }

        // Only the targeted local player gets locked, made invisible to predators, given both
        // invincibilities (all keyed to this handler) and buff multipliers of 1.25, 3 and 1.25.
        if (_targetPlayerUniqueId == LocalPlayer.UniqueId)
        {
            LocalPlayer.Entity.Movement.IsLocked.AddBlocker(this);
            LocalPlayer.Entity.Movement.IsCausingInvisibilityPredatorDebuff.AddBlocker(this);
            LocalPlayer.Entity.HealthBehaviour.IsInvincibilityBuriedDebuff.AddBlocker(this);
            LocalPlayer.Entity.HealthBehaviour.IsInvincibilityReaperDebuff.AddBlocker(this);
            LocalPlayer.Entity.Movement.SetBuffMultipliers(1.25f, 3f, 1.25f);
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void MorphIntoMummy(object[] _eventData) {
        int _targetPlayerUniqueId = (int)_eventData[0];
        RoleType _roleToMorphInto = (RoleType)_eventData[1];
        int _eventPriority = (int)_eventData[2];

        // The player has one entity: it is kept under the role it morphs into, let go under its
        // old one, and then takes the new role.
        PlayableEntity newRoleEntity = Sandbox.GetEntityFromUniqueId(_targetPlayerUniqueId);
        PlayableEntity oldRoleEntity = Sandbox.GetEntityFromUniqueId(_targetPlayerUniqueId);


        // deactivate all the locked runtime componets to those enittes
        oldRoleEntity.PlayerController.gameObject.SetActive(false);
        // The objects are deactivated before the transform is read, and Unity still allows reading
        // and writing the transform of an inactive object.
        oldRoleEntity.gameObject.SetActive(false);

        // cache the position of old entity
        Vector3 oldPosition = oldRoleEntity.PlayerController.transform.position;
        Quaternion oldRotation = oldRoleEntity.PlayerController.transform.rotation;
        Vector3 oldForward = oldRoleEntity.PlayerController.transform.forward;
        Vector3 oldUp = oldRoleEntity.PlayerController.transform.up;

        // update the new entity to be at the same place
        newRoleEntity.PlayerController.transform.position = oldPosition;
        newRoleEntity.PlayerController.transform.rotation = oldRotation;
        newRoleEntity.PlayerController.transform.forward = oldForward;
        newRoleEntity.PlayerController.transform.up = oldUp;

        // lock the new valid role entity into sanbox, we don't really need to retain this across rounds
        Sandbox.BypassDisableLock(newRoleEntity.PlayerController.name, _roleToMorphInto);
        Sandbox.PlaceEntityWithinTheSandbox(newRoleEntity);

        // unlock the old locked stuff
        Sandbox.BypassEnableLock(oldRoleEntity.PlayerController.name, oldRoleEntity.Playable.EntityType);

        Objects.PlayerRoles.RoleAssigner.ChangePlayerRole(newRoleEntity, _roleToMorphInto);
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void LatchOntoVillager(object[] _eventData) {
        int _biterUid = (int)_eventData[0];
        int _biteeUid = (int)_eventData[1];
        int _eventPriority = (int)_eventData[2];

        PlayableEntity biter = Sandbox.GetEntityFromUniqueId(_biterUid);
        PlayableEntity bitee = Sandbox.GetEntityFromUniqueId(_biteeUid);
        
        if (bitee.PlayerController.PlayerSetup.Trail.IsUsingTrail && bitee.PlayerController.PlayerSetup.Trail.GetTarget().Entity == biter) {
            ((TrickOrTreatManager)Owner).VillagerRemoveDelegates(biter, bitee);
            return;
        }
        
        // The biter is locked under the manager type and slowed by multipliers of 0.40 and 0.40.
        // The bitee is locked under itself, so each must be unlocked with its own key.
        biter.Movement.IsLocked.AddBlocker(typeof(TrickOrTreatManager));
        biter.PlayerController.PlayerSetup.Trail.LatchIndefinitelyCoroutine.RestartCoroutine();
        biter.PlayerController.VisualManager.DisplayModelBasedOnVillagerState(VillagerState.Carrying, true, true);
        biter.Movement.SetDebuffMultipliers(.40f, .40f);

        bitee.PlayerController.VisualManager.DisplayModelBasedOnVillagerState(VillagerState.Carried, true, true);
        bitee.Movement.IsLocked.AddBlocker(bitee);
        // Each latch subscribes a new pair of handlers that capture this biter and bitee. They are
        // attached before SetTarget below is called.
        bitee.PlayerController.PlayerSetup.Trail.OnTargetSet += testor => {
            ((TrickOrTreatManager) Owner).VillagerLinkedVariables(biter, bitee);
        };
        
        if (Network.IsHost) {
            ((TrickOrTreatManager)Owner).AddVictimToReprieveList(bitee, biter);
        }
        
        bitee.PlayerController.PlayerSetup.Trail.OnTargetCleared += _ => {
            ((TrickOrTreatManager)Owner).VillagerRemoveDelegates(biter, bitee);
        };

        bitee.PlayerController.PlayerSetup.Trail.SetTarget(biter.PlayerController.PlayerSetup.Trail);
        bitee.PlayerController.PlayerSetup.Trail.StartIsUsingTrail();
        
        if (biter.UniqueId == LocalPlayer.UniqueId || bitee.UniqueId == LocalPlayer.UniqueId) {
            // Keep using trail for the biter and the thrall.
            biter.PlayerController.PlayerSetup.Trail.IsHoldingTrail = true;
            bitee.PlayerController.PlayerSetup.Trail.IsHoldingTrail = true;
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void StoreChosenMonster(object[] _eventData) {
        int _swapEntityUid = (int)_eventData[0];
        int _markerEntityUid = (int)_eventData[1];
        int _eventPriority = (int)_eventData[2];
        
        Sandbox.GetEntityFromUniqueId(_swapEntityUid).MorphCoroutine.StartCoroutine(new object[] {Sandbox.GetEntityFromUniqueId(_markerEntityUid).Movement.transform.position});
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void SetLastPeasantMode(object[] _eventData) {
        int _uid = (int)_eventData[0];
        bool _ingoing = (bool)_eventData[1];
        int _eventPriority = (int)_eventData[2];
        
        this.Owner.Setup.SetMonstersOnly(Managers.GameManagers.ECaveFarmLimitation.LastTown);
        LocalPlayer.Role = RoleType.Vampire;
    }
    
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void AddDrTurduckenScentArrow(object[] _eventData) {
        int _uid = (int) _eventData[0];
        int _eventPriority = (int) _eventData[1];

        UIManager.Game.CollectorBar.gameObject.SetActive(true);
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void TurduckenMonsterSpeedBoost(object[] _eventData) {
        int _uid = (int)_eventData[0];
        bool _activated = (bool) _eventData[1];
        
        PlayableEntity pe = Managers.Sandbox.GetEntityFromUniqueId(_uid);
        if (_activated) {
            pe.Movement.SetDebuffMultipliers(1.50F, .75F);    
        }
        else {
            pe.Movement.ResetDebuffMultipliers();
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void TurduckenMonsterWallHit(object[] _eventData) {
        int _uid = (int)_eventData[0];
        int _counter = (int) _eventData[1];
        
        PlayableEntity pe = Managers.Sandbox.GetEntityFromUniqueId(_uid);
        MessageOverheadBehaviour mob = pe.PlayerController.MessageOverheadBehaviour;
        mob.BlockBroadcasts = false;
        string[] replyArr = ((TrickOrTreatManager)Owner).CheckCounterInList((TrickOrTreatManager.ETurduckenReactionRole) pe.Playable.EntityType, _counter);
        // A counter of 12 or more repeats a random reply through RepeatCallback and then, after
        // Wait((int)(5 * 12.5)) = Wait(62), posts the leaving line and blocks broadcasts again.
        // For example, a counter of 11 gives one reply and 12 takes this path.
        if (_counter >= 12) {
            const int cst_midWay = 5;
            Utilities.GameUtilities.RepeatCallback(Language.Instance, () => {
                mob.Message(replyArr[(int) Utilities.General.GetRandomItemInList(new [] { 1, 2 })]);
            }, 2, cst_midWay + 1);
            Utilities.GameUtilities.Wait((int)(cst_midWay * 12.5f), () => {
                mob.Message(Language.Get($"{Owner.gameObject.name}/VISUALS/IM_LEAVING"));
                mob.BlockBroadcasts = true;
            });
            return;
        }
        
        // The random index is 1 or 2, so replyArr needs at least three entries. A null entry is
        // skipped.
        int _rngReply = (int)Utilities.General.GetRandomItemInList(new [] { 1, 2 });
        if (replyArr[_rngReply] != null) {
            mob.Message(replyArr[_rngReply]);
        }
    }
}
