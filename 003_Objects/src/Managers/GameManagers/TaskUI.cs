using System;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// A task's panel flow: whether the task was completed in it, what runs when it closes, the
    /// delay its keyboard input waits, and its arrows' animation.
    /// </summary>
    public class TaskUI : MonoBehaviour
    {
        public string taskId;
        public bool taskIsComplete;
        public Action closePanelAction;
        public float keyboardInputTimer;
        public float keyboardInputDelay = 0.25f;
        public Animator arrowsAnimator;

        /// <summary>Whether the panel's input goes to the game's actions again (the panel lets go of it).</summary>
        public bool gameActionsFocused;

        public void RefocusGameActionsEvents() => gameActionsFocused = true;

        public void ContractAnimationAllArrows()
        {
            if (arrowsAnimator != null) arrowsAnimator.SetTrigger("Contract");
        }

        /// <summary>The panel closes: its close action runs.</summary>
        public void Close()
        {
            gameObject.SetActive(false);
            closePanelAction?.Invoke();
        }
    }
}
