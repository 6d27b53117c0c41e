/*
 * Scene component for one in-game task: its id and display name, the object and panel players use,
 * and flags for sabotage, sharing, events and achievements. When alternateObjects is non-empty,
 * AssignAlternateTasks picks one pair at random to become taskObject and taskPanel.
 * SetupAlternateTasks then sets panel visibility and layers against that choice, and
 * UnAssignAlternateTasks clears it again. TurnTaskFake and TurnTaskReal switch the task object's
 * texts and name between the fake and real forms, and both need taskObject to be set.
 * CountsForAchievement compares the task's achievement ids with the current round's rules.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects.Shared;
using UnityEngine;
using UnityEngine.Events;

namespace Objects
{
    [Serializable]
    public partial class GameTask : MonoBehaviour
    {
        public string taskId;
        public string taskDisplayName;
        public TaskObjectHandler taskObject;
        public bool taskObjectIsNull;
        public TaskPanelHandler taskPanel;
        public HuntEventInfo.EHuntType huntType;
        public int currentContinuationIndex;
        public int continuationIndex;
        public string taskContinuation;
        public bool isRandomlyAssignable;
        public bool hasToBeAssigned;
        public bool notEligibleForFakeTask;
        public bool isSabotage;
        public bool dontCountAsCompletedTask;
        public bool dontReplenishWhenCompleted;
        public int[] taskDuplicateType;
        public float sabotageTime;
        public UnityEvent taskCompletionCallback;
        public bool isCallbackVisual;
        public bool isTaskShared;
        public bool globalTask;
        public bool isTaskCompletionCallbackAlsoRemote;
        public bool hasSecondaryTaskObject;
        public TaskObjectHandler secondaryTaskObject;
        public bool isImpostorTask;
        public int[] excludeFromSabotageConfigurations;
        public SabotageButtonHandler sabotageButton;
        public bool destroyAfterCompletion;
        public int[] validAchievements;
        public bool awardAchievementsOnCompletion;
        public bool isEventTask;
        public long eventTaskStartDate;
        public long eventTaskEndDate;
        public EMapDimension taskDimension;
        /// <summary>
        /// Candidate object and panel pairs. Every alternate method here returns at once when the
        /// list is empty.
        /// </summary>
        public List<TaskPair> alternateObjects;
        public bool useCircleAsTaskPointOnMap;
        [HideInInspector]
        public bool isFakeTask;
        [HideInInspector]
        public TaskPrefabHandler taskUIInList;
        [HideInInspector]
        public int connectedPlayers;
        public bool hasLocalTimer;

        /// <summary>
        /// Serializable so Unity can store and edit the pairs inside the alternateObjects list;
        /// either member may be left null.
        /// </summary>
        [Serializable]
        public struct TaskPair
        {
            public TaskObjectHandler objectHandler;
            
            public TaskPanelHandler panelHandler;
        }

        public void AssignAlternateTasks()
        {
            if (alternateObjects.Count <= 0) return;
            // The product is truncated toward zero, and the clamp keeps the index inside the list
            // even when the random value reaches 1 or drops below 0. Example: 3 pairs and 0.7 give
            // 2.1, so index 2; 1.0 gives 3, which is clamped to 2.
            int index = (int) (GlobalVariables.random * alternateObjects.Count);
            index = Mathf.Clamp(index, 0, alternateObjects.Count - 1);
            // Only the chosen object is activated. The chosen panel's active state and the other
            // pairs are not changed here.
            alternateObjects[index].objectHandler.gameObject.SetActive(true);
            taskObject = alternateObjects[index].objectHandler;
            taskPanel = alternateObjects[index].panelHandler;
        }

        public void UnAssignAlternateTasks()
        {
            if (alternateObjects.Count <= 0) return;
            // The current pair is saved before the fields are cleared, so the loop below can tell
            // it apart from the others.
            TaskObjectHandler handler1 = taskObject;
            TaskPanelHandler handler2 = taskPanel;
            if (taskObject != null)
                taskObject.gameObject.SetActive(false);
            taskPanel = null;
            taskObject = null;
            // Reverses the assignment. Every other alternate object is switched on and every other
            // panel is switched off. The previously assigned object stays off, and its panel is
            // not touched.
            foreach (TaskPair alternateObject in alternateObjects)
            {
                TaskObjectHandler objectHandler = alternateObject.objectHandler;
                if (objectHandler != null && handler1 != objectHandler)
                    objectHandler.gameObject.SetActive(true);
                TaskPanelHandler panelHandler = alternateObject.panelHandler;
                if (panelHandler != null && handler2 != panelHandler)
                    panelHandler.gameObject.SetActive(false);
            }
        }

        public void SetupAlternateTasks()
        {
            if (alternateObjects.Count <= 0) return;
            // This local copy shadows the field; only whether it is null is used below.
            TaskObjectHandler taskObject = this.taskObject;
            int index = 0;
            while (index < alternateObjects.Count)
            {
                TaskPair alternateObject = alternateObjects[index];
                if (alternateObject.panelHandler != null)
                {
                    // With no assigned panel, every panel is hidden. Otherwise only panels
                    // spawning the same task id as the assigned one stay visible, so several
                    // panels sharing that id all show.
                    if (taskPanel == null || alternateObject.panelHandler.taskIdToSpawn != taskPanel.taskIdToSpawn)
                        alternateObject.panelHandler.gameObject.SetActive(false);
                    else
                        alternateObject.panelHandler.gameObject.SetActive(true);
                }

                if (alternateObject.objectHandler != null)
                {
                    // Sabotage alternates move to the layer named "Transition" whether or not they
                    // stay active.
                    if (isSabotage && alternateObject.objectHandler.gameObject != null)
                        alternateObject.objectHandler.gameObject.layer = LayerMask.NameToLayer("Transition");
                    // Once a task object is assigned, every alternate object is turned off,
                    // including the assigned one if it is in the list. EnableTaskObject can switch
                    // it back on.
                    if (taskObject != null) alternateObject.objectHandler.gameObject.SetActive(false);
                }

                ++index;
            }
        }

        public void CloseAlternateObjectPanelsInstantly(bool forcefullyClose = false)
        {
            if (alternateObjects.Count <= 0) return;
            // Forced closing deactivates panels and objects outright. The normal path only calls
            // Close(true) on panels that report themselves open and leaves the objects alone.
            if (forcefullyClose)
            {
                int index = 0;
                while (index < alternateObjects.Count)
                {
                    TaskPair alternateObject = alternateObjects[index];
                    if (alternateObject.panelHandler != null)
                        alternateObject.panelHandler.gameObject.SetActive(false);
                    if (alternateObject.objectHandler != null)
                        alternateObject.objectHandler.gameObject.SetActive(false);
                    ++index;
                }
            }
            else
            {
                int index = 0;
                while (index < alternateObjects.Count)
                {
                    TaskPair alternateObject = alternateObjects[index];
                    if (alternateObject.panelHandler != null && alternateObject.panelHandler.isCurrentlyOpen)
                        alternateObject.panelHandler.Close(true);
                    ++index;
                }
            }
        }

        public bool CountsForAchievement()
        {
            // Both arrays must be present and non-empty, so a task with no ids, or a round with
            // none, never counts.
            if (validAchievements == null)
                return false;
            int[] achievements = RoundHandler.instance.currentGameRules.validAchievements;
            if (achievements == null)
                return false;
            if (validAchievements.Length == 0 || achievements.Length == 0)
                return false;
            int index = 0;
            // Nested scan that returns at the first shared id. Example: task ids {3, 7} with round
            // rules {7} return true while checking the second task id.
            while (index < validAchievements.Length)
            {
                int ruleIndex = 0;
                while (ruleIndex < achievements.Length)
                {
                    if (validAchievements[index] == achievements[ruleIndex])
                        return true;
                    ++ruleIndex;
                }

                ++index;
            }

            return false;
        }

        public void UpdateConnectedPlayers(int p)
        {
            connectedPlayers = p;
        }

        public void EnableTaskObject()
        {
            // Does nothing while no task object is assigned, for example after
            // UnAssignAlternateTasks has cleared it.
            if (taskObject == null) return;
            taskObject.gameObject.SetActive(true);
        }

        public void DisableTaskObject()
        {
            if (taskObject == null) return;
            taskObject.gameObject.SetActive(false);
        }

        public bool IsTaskActive()
        {
            // A missing main object means the task is inactive, even if an alternate object is
            // active.
            if (taskObject == null)
                return false;
            if (taskObject.gameObject.activeSelf)
                return true;
            // When the main object is off, any active alternate object still counts as the task
            // being active.
            if (alternateObjects.Count <= 0)
                return false;
            int index = 0;
            while (index < alternateObjects.Count)
            {
                TaskPair alternateObject = alternateObjects[index];
                if (alternateObject.objectHandler.gameObject.activeSelf)
                    return true;
                ++index;
            }

            return false;
        }

        /// <summary>
        /// Relies on None being the lowest hunt value, so any later enum member counts as a hunt
        /// task.
        /// </summary>
        public bool IsHuntTask() { return huntType > HuntEventInfo.EHuntType.None; }

        public void TurnTaskFake()
        {
            isFakeTask = true;
            // Requires taskObject to be set. Only the sabotage text components change here; the
            // regular ones keep their text.
            if (taskObject.saboTextObject != null)
                taskObject.saboTextObject.SetTextID(GameTranslations.beingSaboed);
            if (taskObject.saboRawText != null)
                taskObject.saboRawText.SetTextID(GameTranslations.beingSaboed);
            // Example: task id "wires" gives the object name "wires_Fake", and TurnTaskReal
            // restores "wires".
            taskObject.gameObject.name = taskId + "_Fake";
        }

        public void TurnTaskReal()
        {
            isFakeTask = false;
            // Sets the regular texts back to the display name. The sabotage texts set by
            // TurnTaskFake are not reset here.
            if (taskObject.regRawText != null)
                taskObject.regRawText.SetTextID(taskDisplayName);
            if (taskObject.regTextObject != null)
                taskObject.regTextObject.SetTextID(taskDisplayName);
            taskObject.gameObject.name = taskId;
        }
    }
}
