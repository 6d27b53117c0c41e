using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// Steps the gamepad through a panel's items in order: Current is the item it is on, and
    /// IsBackward tells whether the last step went back.
    /// </summary>
    public class GamepadTaskPanelNavigator : MonoBehaviour
    {
        [SerializeField] private Image[] items;

        private int index;

        public bool IsBackward { get; private set; }

        /// <summary>The item the gamepad is on; none when the panel has no items.</summary>
        public Image Current => items != null && items.Length > 0 ? items[index] : null;

        /// <summary>Steps to the next item (forward) or the previous one, wrapping round.</summary>
        public void Step(bool forward)
        {
            if (items == null || items.Length == 0) return;
            IsBackward = !forward;
            index = (index + (forward ? 1 : items.Length - 1)) % items.Length;
        }
    }
}
