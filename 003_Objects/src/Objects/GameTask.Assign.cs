using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects.UI;
using UnityEngine;

namespace Objects
{
    /// <summary>The kinds of tasks the task handler picks from.</summary>
    public enum TaskCategory
    {
        Regular,
        Sabotage,
        Haunting
    }

    /// <summary>
    /// A task as the task handler hands it out: its key in the catalogue, the room it belongs to,
    /// who it is for and how it is picked, the player it was given to, and its completion.
    /// </summary>
    public partial class GameTask
    {
        /// <summary>How much a task matters to the player's order of tasks.</summary>
        public enum TASK_PRIORITY
        {
            NORMAL,
            MODERATE,
            POINTLESS,
            CRITICAL
        }

        public TaskCategory taskCategory;
        public TASK_PRIORITY taskPriority;
        public MapRoom originalRoom;
        public string assignedRoomId;
        /// <summary>The player the task is for; none (GlobalGameTask.NO_PLAYER) is anyone.</summary>
        public string taskPlayerId = GlobalGameTask.NO_PLAYER;
        /// <summary>The caught player the task is about, in a monster's game.</summary>
        public string caughtPlayerId;
        public int taskSortIndex;
        public int taskCurrentStepCount;
        public bool interactible;
        public bool alwaysExecute;
        public bool canBeChosenOnce;
        public bool disableOnReplenish;
        public AudioClip taskCompleteAudio;
        public Sprite taskImage;
        /// <summary>The scene the task is played in, if any.</summary>
        public TaskScene ConnectedScene;

        public readonly TargetUpdater TargetUpdater = new TargetUpdater();

        /// <summary>The task's key in the catalogue; the copies handed out carry their catalogue task's.</summary>
        public string tasksDatabaseKey;
        /// <summary>The instance id of the catalogue task this one was copied from.</summary>
        [NonSerialized] public int prefabIndex;
        [NonSerialized] public PlayableEntity playerAuthority;
        /// <summary>The task was completed on this client.</summary>
        [NonSerialized] public bool clipped;
        [NonSerialized] public bool IsBeingCompleted;
        [NonSerialized] public bool IsCompleted;

        public string id => tasksDatabaseKey;
        public string taskName => taskDisplayName;
        public bool isLocal => playerAuthority != null && playerAuthority.IsLocal;

        /// <summary>The catalogue task this one was copied from.</summary>
        public GameTask prefab => FindObjectsOfType<GameTask>().FirstOrDefault(task => task.GetInstanceID() == prefabIndex);

        /// <summary>The task is the player's.</summary>
        public void SetPlayerAuthority(PlayableEntity player)
        {
            playerAuthority = player;
            taskPlayerId = player != null ? player.PlayerId : GlobalGameTask.NO_PLAYER;
        }

        /// <summary>The task is done: its completion callback runs and, with disableAnim, its object hides.</summary>
        public void OnComplete(bool disableAnim)
        {
            IsCompleted = true;
            IsBeingCompleted = false;
            taskCompletionCallback?.Invoke();
            if (disableAnim && taskObject != null)
                taskObject.gameObject.SetActive(false);
        }
    }
}
