using System.Collections.Generic;
using APIs.DragAndDrop;
using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// Connects a world object to its task: it finds the object's Interactable, opens the assigned
    /// task's panel when used, and gives a position for other systems to use.
    /// </summary>
    public class TaskObjectHandler : MonoBehaviour
    {
        [SerializeField] private bool useProximityPosition;

        [HideInInspector]
        public Interactable interactable;

        // The task's name on the object, and the text shown instead while it is being sabotaged.
        public TMP_Text regTextObject, regRawText, saboTextObject, saboRawText;

        private readonly List<string> ForbiddenTasksForGhosts = new List<string>
        {
            "Task_SplinterRemoval",
            "Task_ObjectCollection",
            "Task_ObjectCollection_Launching",
            "Task_ObjectCollection_WaterBucket",
            "Task_Harvest",
            "Task_FishingPuzzle",
            "Task_KnittingPuzzle",
            "Task_WeddingCleaning",
            "Task_DialTuning",
            "Task_ElectricalConnection",
            "Task_ElectricalConnection_2D"
        };
        
        // Start is called before the first frame update
        void Start()
        {
            GetTaskInteractable();
        }

        public void GetTaskInteractable()
        {
            interactable = GetComponent<Interactable>();
            if (interactable == null)
            {
                // Passing true to GetComponentInChildren also searches inactive children, so an
                // interactable that starts hidden is still found.
                interactable = GetComponentInChildren<Interactable>(true);
            }
        }
        
        /// <summary>
        /// The object's task is the player's: its interactable is on, and using it (its onClick) opens the task's
        /// panel. An object assigned again drops its last panel first.
        /// </summary>
        public void AssignTask(TaskPanelHandler taskPanel)
        {
            if (interactable == null)
                GetTaskInteractable();
            UnAssignTask();
            assignedPanel = taskPanel;
            interactable.interactable = true;
            interactable.onClick.AddListener(OpenAssignedPanel);
        }

        /// <summary>The object's task is no longer the player's: its interactable is off and its panel, if open, closes.</summary>
        public void UnAssignTask()
        {
            if (interactable == null || assignedPanel == null)
                return;
            interactable.onClick.RemoveListener(OpenAssignedPanel);
            interactable.interactable = false;
            if (MapManager.Instance != null && MapManager.Instance.CurrentTaskPanel == assignedPanel)
                MapManager.Instance.CloseTaskPanelInstantly(assignedPanel);
            assignedPanel = null;
        }

        /// <summary>The panel of the task assigned to the object (none while unassigned).</summary>
        private TaskPanelHandler assignedPanel;

        private void OpenAssignedPanel() => MapManager.Instance.OpenTaskPanel(assignedPanel);

        public Vector3 TaskPosition() => transform.position;
        public bool UseProximityPosition => useProximityPosition;

        public Vector3 GetProximityPosition()
        {
            // Searches the parent's whole hierarchy, so the proximity points are siblings of this
            // object or their descendants.
            ProximityPositionHandler[] proximityPositionsArray =
                transform.parent.gameObject.GetComponentsInChildren<ProximityPositionHandler>();

            if (proximityPositionsArray.Length == 0)
            {
                // When there are no proximity points, the first TargetHandler under the parent is
                // switched back to object tracking; if there is no TargetHandler at all, the index
                // throws.
                transform.parent.gameObject.GetComponentsInChildren<TargetHandler>(true)[0]
                    .useStaticPosition = false;
                // A very large sentinel position is returned that is far from every real point, so
                // callers can compare against it and treat it as "no point".
                return Vector3.one * 99999999999.0f;
            }

            Vector3 nearestPosition = proximityPositionsArray[0].transform.position;
            float nearestDistance = (nearestPosition - transform.position).magnitude;
            for (int i = 1; i < proximityPositionsArray.Length; i++)
            {
                Vector3 position = proximityPositionsArray[i].transform.position;
                float distance = (position - transform.position).magnitude;
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestPosition = position;
                }
            }

            return nearestPosition;
        }
    }
}
