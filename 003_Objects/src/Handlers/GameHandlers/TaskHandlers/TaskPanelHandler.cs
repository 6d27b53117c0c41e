using Objects;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// The panel of one task: which task it spawns for, the task it belongs to, and the sound every
    /// task panel plays on progress.
    /// </summary>
    public partial class TaskPanelHandler : MonoBehaviour
    {
        [SerializeField] private AudioClip progressClip;

        public static AudioClip ProgressClip { get; private set; }

        public string taskIdToSpawn;

        public GameTask parentTask;

        public bool isCurrentlyOpen => gameObject.activeInHierarchy;

        /// <summary>Hides the panel at once, whatever force asks.</summary>
        public void Close(bool force) => gameObject.SetActive(false);

        /// <summary>Shows the window with its panel (a panel that closed itself, failed or not, opens again).</summary>
        public void Open()
        {
            gameObject.SetActive(true);
            Prefabs.UI.Task_Panels.Common.TaskPanel panel = GetComponentInChildren<Prefabs.UI.Task_Panels.Common.TaskPanel>(true);
            if (panel != null) panel.Open();
        }

        private void Awake()
        {
            if (progressClip != null)
                ProgressClip = progressClip;
        }
    }
}
