using System;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The map's IO panels: the panel of a task's kind opens for the task (kept under its id), and
    /// all of them close together.
    /// </summary>
    public class IOActivator : Singleton<IOActivator>
    {
        [SerializeField] private List<TaskPanel> panels = new List<TaskPanel>();

        private readonly Dictionary<string, TaskPanel> activeEntries = new Dictionary<string, TaskPanel>();

        /// <summary>The panels opened, by task id.</summary>
        public IReadOnlyDictionary<string, TaskPanel> ActiveEntries => activeEntries;

        /// <summary>Opens the map's panel of the kind for the task.</summary>
        public void ActivateEntry(string taskId, Type ioType)
        {
            TaskPanel panel = ioType == null ? null : panels.Find(p => p != null && ioType.IsInstanceOfType(p));
            if (panel == null)
                return;
            activeEntries[taskId] = panel;
            panel.gameObject.SetActive(true);
        }

        /// <summary>Closes every panel.</summary>
        public void DisableAll()
        {
            foreach (TaskPanel panel in panels)
                if (panel != null)
                    panel.gameObject.SetActive(false);
            activeEntries.Clear();
        }
    }
}
