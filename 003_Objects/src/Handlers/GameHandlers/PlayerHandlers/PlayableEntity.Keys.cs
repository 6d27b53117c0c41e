using System.Collections.Generic;
using Handlers.GameHandlers.SpecialBehaviour;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity's side of the jail: its network owner, its move to a place, the keys it picks
    /// up and the steps of the tasks given to it.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>The steps of the tasks given to an entity, by name (e.g. "Key_1").</summary>
        public class AssignedTaskManager
        {
            /// <summary>One step of a task; done once progressed.</summary>
            public class TaskButton
            {
                public string name;
                public bool done;
            }

            private readonly Dictionary<string, TaskButton> buttons = new Dictionary<string, TaskButton>();

            /// <summary>The named step (made the first time it is asked for).</summary>
            public TaskButton GetButton(string name)
            {
                if (!buttons.TryGetValue(name, out var button))
                    buttons[name] = button = new TaskButton { name = name };
                return button;
            }

            public int DoneCount
            {
                get
                {
                    int count = 0;
                    foreach (var button in buttons.Values)
                        if (button.done) count++;
                    return count;
                }
            }
        }

        private AssignedTaskManager assignedTasks;

        /// <summary>The entity's own controller (it controls itself).</summary>
        public PlayableEntity entityController => this;

        /// <summary>The network player that owns the entity.</summary>
        public Photon.Realtime.Player owner => photonView != null ? photonView.Owner : null;

        public AssignedTaskManager assignedTaskManager => assignedTasks ??= new AssignedTaskManager();

        /// <summary>Marks the task step done.</summary>
        public void ProgressTask(AssignedTaskManager.TaskButton button)
        {
            if (button != null)
                button.done = true;
        }

        /// <summary>A player picked up a jail key (sent to every client).</summary>
        [PunRPC]
        public void KeyPickup(string userId, int keyId)
        {
            var jail = FindObjectOfType<JailHandler>();
            if (jail != null)
                jail.PickupKey(userId, keyId);
        }

        /// <summary>Moves the entity to the position at once.</summary>
        public void Teleport(Vector3 position)
        {
            transform.position = position;
            if (Rigidbody != null)
                Rigidbody.position = position;
        }
    }
}
