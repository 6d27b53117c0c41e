using System;
using System.Collections.Generic;
using System.Linq;
using Managers.MapManagers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The tasks the entity's role hands it, the match tasks it has completed, and the ship
    /// system it stands in.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private readonly List<RoleTask> customRoleTasks = new List<RoleTask>();
        private readonly HashSet<(string type, int id)> completedTasks = new HashSet<(string, int)>();

        /// <summary>The match tasks the entity completed, all kinds together.</summary>
        public int TotalCompletedTasks { get; private set; }

        public List<RoleTask> GetCustomRoleTasks() => customRoleTasks;

        public T GetCustomRoleTask<T>() where T : RoleTask => customRoleTasks.OfType<T>().FirstOrDefault();

        public void AddCustomRoleTask(RoleTask task)
        {
            if (task != null && !customRoleTasks.Contains(task)) customRoleTasks.Add(task);
        }

        /// <summary>Marks the task of that type and id as completed (and the role task of that id, if any).</summary>
        public void CompleteTask(string type, int id)
        {
            completedTasks.Add((type, id));
            customRoleTasks.FirstOrDefault(t => t.Id == id)?.Complete();
        }

        public bool IsTaskCompleted(string type, int id) => completedTasks.Contains((type, id));

        public void IncrementTotalCompletedTasks() => TotalCompletedTasks++;

        /// <summary>The name of the ship system the entity stands in; null outside every system.</summary>
        public string CurrentSystem => ShipStatus.Instance.GetSystem(transform.position)?.SystemName;

        /// <summary>Takes off the cosmetics changes (the entity shows its own cosmetics again).</summary>
        public PlayableEntity ResetCosmetics()
        {
            IsCosmeticsTurnedOff = false;
            return this;
        }

        /// <summary>Hides the entity's name tag.</summary>
        public PlayableEntity HideNameText()
        {
            if (PlayerName != null) PlayerName.gameObject.SetActive(false);
            return this;
        }

        /// <summary>Runs the change on the object (when there is one).</summary>
        public static void ModifyObject(GameObject target, Action<GameObject> change)
        {
            if (target != null) change(target);
        }
    }
}
