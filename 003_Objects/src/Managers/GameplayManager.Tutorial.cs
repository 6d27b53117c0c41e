using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Objects;
using UnityEngine;
using UnityEngine.Events;

namespace Managers
{
    /// <summary>
    /// The match's events the tutorial follows (each raised by the part of the match its name
    /// says), the tasks by id, and the commands the tutorial gives the match.
    /// </summary>
    public partial class GameplayManager
    {
        public UnityEvent<bool> phaseLobbyIntroMatchStarted = new UnityEvent<bool>();
        public UnityEvent phaseGameStarted = new UnityEvent();
        public UnityEvent<string> onLocalTaskCompleted = new UnityEvent<string>();
        public UnityEvent<string> onLocalSabotageStarted = new UnityEvent<string>();
        public UnityEvent<string> onLocalTaskTargeted = new UnityEvent<string>();
        public UnityEvent<APIs.DragAndDrop.Interactable> onLocalInteractableEntered = new UnityEvent<APIs.DragAndDrop.Interactable>();
        public UnityEvent<VentHandler> onLocalVentInteractableEntered = new UnityEvent<VentHandler>();
        public UnityEvent<VentHandler> onLocalEnteredVent = new UnityEvent<VentHandler>();
        public UnityEvent<VentHandler> onLocalEnteredDifferentVent = new UnityEvent<VentHandler>();
        public UnityEvent meetingRoundStarted = new UnityEvent();
        public UnityEvent<bool, PlayableEntity, PlayableEntity> playerDeath = new UnityEvent<bool, PlayableEntity, PlayableEntity>();
        public UnityEvent<string, string> playerVoted = new UnityEvent<string, string>();
        public UnityEvent openChatPanelLightAction = new UnityEvent();
        public UnityEvent openMiniMapLightAction = new UnityEvent();
        public UnityEvent openMiniMapAction = new UnityEvent();
        public UnityEvent openHelpPanelLightAction = new UnityEvent();
        public UnityEvent openSabotagePanelAction = new UnityEvent();

        /// <summary>Raised when a player moves on to the next area, and when the local player sabotages.</summary>
        public UnityEvent<PlayableEntity> nextArea = new UnityEvent<PlayableEntity>();
        public UnityEvent playerSabotaging = new UnityEvent();

        /// <summary>Raised with whether the local player may move, for the HUD.</summary>
        public UnityEvent<bool> localMovement = new UnityEvent<bool>();

        /// <summary>The match's tasks by id.</summary>
        public Dictionary<string, GameTask> gameTasks = new Dictionary<string, GameTask>();

        public Animator gameAnimator;
        public GooseController gooseController;

        /// <summary>The local player's entity.</summary>
        public PlayableEntity player => PlayableEntity.Instance;

        /// <summary>The only task the local player may use now (null: any), and the vent its solo replacement task is at.</summary>
        public string allowedTask;
        public VentHandler soloReplacementVent;

        /// <summary>The tutorial's arrows shown over the game.</summary>
        public ClippyTutorialArrows gameArrows;

        /// <summary>Moves the task on to the step (its continuation index).</summary>
        public void CmdTryGameTaskStep(string taskId, string step)
        {
            if (gameTasks.TryGetValue(taskId, out GameTask task) && int.TryParse(step, out int index))
                task.currentContinuationIndex = index;
        }

        public void AllowTask(string taskId) => allowedTask = taskId;

        public void AllowSoloReplacementTask(VentHandler vent) => soloReplacementVent = vent;

        public void EventNextArea(PlayableEntity entity) => nextArea.Invoke(entity);

        public void CmdEventNextArea() => EventNextArea(player);

        public void EventPlayerSabotaging() => playerSabotaging.Invoke();

        public void CmdDisplayGameArrows(ClippyTutorialArrows arrows) => gameArrows = arrows;

        public void SendLocalMovementToUI(bool canMove) => localMovement.Invoke(canMove);
    }
}
