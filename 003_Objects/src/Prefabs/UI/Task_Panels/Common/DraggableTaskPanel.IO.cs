using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// A draggable panel run as an IO of the task manager: it registers its IO id while enabled,
    /// reads the value the task gives it, and reports the value it changed each step.
    /// </summary>
    public abstract partial class DraggableTaskPanel
    {
        /// <summary>The panel's IO id with the task manager.</summary>
        [SerializeField] protected int IOID;

        [SerializeField] protected TutorialGlow tutorialGlow;

        [SerializeField] protected GamepadTaskPanelNavigator gamepadTaskPanelNavigator;

        /// <summary>What the task declares (keyword and instruction values).</summary>
        [SerializeField] protected TaskDeclaration taskDeclaration = new TaskDeclaration();

        /// <summary>The value the panel reports this step; null while nothing changed.</summary>
        protected string updatedValue;

        /// <summary>Whether the panel's IO is registered with the task manager.</summary>
        protected bool isEnabled => TaskManager.HasInstance && TaskManager.Instance.IsIORegistered(IOID);

        /// <summary>The IO's value from the task (false until the task sets one).</summary>
        protected object value => (TaskManager.HasInstance ? TaskManager.Instance.GetIOValue(IOID) : null) ?? false;
    }
}
