/*
 * Applies the tutorial mode's events by handing each kind to a handler that reads a positional
 * object[] payload. Handlers drive the tutorial guide through the owner's clippyInstance and
 * MoveThroughDialogue. The goose kill step starts on the host, while a client asks the server for
 * it. Other handlers move players for the voting step and toggle a look outline on one entity.
 */
using System.Linq;
using System.Reflection;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.Sandbox;
using Managers.GameManagers;
using Objects;
using Objects.Enums;
using UnityEngine;
using Managers;

public partial class TutorialEvents : GameModeEvents<TutorialManager, ETutorialEvent> {
    public override void OnGameModeEventReceive(ETutorialEvent _ev, object[] _data) {
        switch (_ev) {
            case ETutorialEvent.PLAY_CLIPPY_SCRIPT: {
                PlayClippyScript(_data);
                break;
            }
            case ETutorialEvent.GOOSE_TUTORIAL_START_KILL: {
                GooseTutorial_StartKill(_data);
                break;
            }
            case ETutorialEvent.GOOSE_TUTORIAL_VOTING_START: {
                GooseTutorial_VotingStart(_data);
                break;
            }
            case ETutorialEvent.DUCK_TUTORIAL_HIGHLIGHT_GOOSE: {
                DuckTutorial_HighlightGoose(_data);
                break;
            }
        }
    }
    
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void PlayClippyScript(object[] _eventData) {
        // A false first item kills the guide passed from an earlier true event and clears
        // MoveThroughDialogue. Item 1 is the end-round flag passed to PopulateClippy.
        if (!(bool)_eventData[0]) {
            ((TutorialManager)Owner).clippyInstance.KillClippy(((TutorialManager)Owner).MoveThroughDialogue, true);
            ((TutorialManager)Owner).MoveThroughDialogue = false;
            return;
        }

        UIManager.Game.CustomText.KillAllText();

        bool state = ((TutorialManager)Owner).MoveThroughDialogue;
        bool endRound = (bool)_eventData[1];

        ((TutorialManager)Owner).MoveThroughDialogue = state;

        ((TutorialManager)Owner).clippyInstance = new TutorialManager.TutorialClippy(((TutorialManager)Owner).Setup.RandomiseEggs);
        // With MoveThroughDialogue off, the new guide starts at Introduction. With it on, it
        // starts at MachinesIn when no machines are unlocked and at TasksIn otherwise.
        if (!state) {
            ((TutorialManager)Owner).clippyInstance.GuideState = TutorialManager.TutorialClippy.EGuideState.Introduction;
        } else {
            if (Network.CurrentConnection.GossipReplication.UnlockedMachines.Count == 0) {
                ((TutorialManager)Owner).clippyInstance.GuideState = TutorialManager.TutorialClippy.EGuideState.MachinesIn;
            }
            else {
                ((TutorialManager)Owner).clippyInstance.GuideState = TutorialManager.TutorialClippy.EGuideState.TasksIn;
            }
        }
        ((TutorialManager)Owner).clippyInstance.PopulateClippy(endRound);

        // Every SandboxWalker on the game manager is set to waypoint 18.
        foreach (var x in HarpoonComponent.Instance.GameManager.GetComponents<SandboxWalker>()) {
            x.CurrentWaypoint = 18;
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void GooseTutorial_StartKill(object[] _eventData) {
        // The host finds the active role with index -1 when ShufflePlayers is set and 0 otherwise.
        // A client instead sends the server the check state machine with KillTask.
        if (Owner.Network.IsHost) {
            (((TutorialManager)Owner).MainSpawnHandler as SpawnHandler_TutorialOrSandbox).FindActiveRoleWithIndex(false, ((TutorialManager)Owner).ShufflePlayers ? -1 : 0);
        }
        else {
            Network.CurrentConnection.UserSendInstructionToServer(Owner, new object[] {((TutorialManager)Owner).CheckStateMachine, new object[] {ECheckEvent.KillTask}});
        }
    }

    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void GooseTutorial_VotingStart(object[] _eventData) {
        int _eventPriority = (int)_eventData[0];
        // Without a cloned scene, the round is set on with 20 on the clock and nothing else
        // happens.
        if (!Network.CurrentConnection.IsSceneCloned) {
            Owner.Rounds.SetRoundState(RoundManager.ERoundState.RoundOn);
            Owner.Rounds.CurrentRoundTime = 20F;    
            return;
        }
        
        // Transform.Find returns null when no TUTORIAL_PATH_FINAL child exists, and the teleport
        // below then throws.
        Transform burrowLocation = GameManager.MainSetup.TaskParents[((TutorialManager)Owner).TutorialFarmingTask].transform.Find("TUTORIAL_PATH_FINAL");
        Network.CurrentConnection.GossipReplication.GetInGamePlayerList().Select(Sandbox.GetEntityFromUniqueId).ToList().ForEach(
            pe => {
                pe.Movement.Teleport(pe.Movement.transform.position, burrowLocation.transform.position);
            }
        );
        // A duck stops here. Every other role has its active entity locked under Owner and its
        // velocity set to zero.
        if (LocalPlayer.GetData<string>(EDataType.Role) == RoleType.Duck.ToString()) {
            return;
        }

        Network.CurrentConnection.CurrentActiveEntity.Movement.IsLocked.AddBlocker(Owner);
        Network.CurrentConnection.CurrentActiveEntity.Movement.Rigidbody.velocity = Vector3.zero;
    }
    
    [Obfuscation(Exclude = false)]
    [ReplaceLiteralsWithName]
    private void DuckTutorial_HighlightGoose(object[] _eventData) {
        // Payload is the looker's id, the outline state and a priority. The blocker is set under
        // Owner to the given value.
        int _uid = (int)_eventData[0];
        bool _value = (bool)_eventData[1];
        int _eventPriority = (int)_eventData[2];
        PlayableEntity looker = Sandbox.GetEntityFromUniqueId(_uid);
        looker.PlayerController.VisualManager.IsLookingOutline.SetBlocker(Owner, _value);
    }
}
