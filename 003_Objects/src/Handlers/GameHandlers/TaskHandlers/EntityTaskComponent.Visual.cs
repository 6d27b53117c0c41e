using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>The picture of the player's current task with the number of tasks left, and the last thing it used.</summary>
    public partial class EntityTaskComponent
    {
        [SerializeField] private Image visualImage;
        [SerializeField] private TMP_Text visualCountText;

        /// <summary>The object the player last used for a task.</summary>
        public GameObject LastInteraction { get; private set; }

        public void ReadInteraction(GameObject target) => LastInteraction = target;

        /// <summary>Shows the task's picture and the number of tasks; with hidden, the picture is hidden.</summary>
        public void SetVisualImage(Sprite image, int taskCount, bool hidden)
        {
            if (visualImage != null)
            {
                visualImage.sprite = image;
                visualImage.enabled = !hidden;
            }
            if (visualCountText != null)
                visualCountText.text = taskCount.ToString();
        }
    }
}
