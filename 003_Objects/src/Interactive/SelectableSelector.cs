using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Interactive
{
    /// <summary>
    /// The gamepad's selection: the object selected, moving it, and the input map the selection is driven by.
    /// </summary>
    public static partial class SelectableSelector
    {
        /// <summary>The input map the selection is driven by; null when none is set.</summary>
        public static InputActionMap currentActionMap;

        public static GameObject Selected => EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;

        public static void Select(GameObject target) => EventSystem.current?.SetSelectedGameObject(target);

        /// <summary>Moves the selection to another selectable: the one the selected object's navigation leads to
        /// (0: down, 1: up, 2: right, 3: left), or the first active selectable when there is none.</summary>
        public static void GoToAnother(int direction)
        {
            Selectable current = Selected != null ? Selected.GetComponent<Selectable>() : null;
            Selectable next = current == null ? null : direction switch
            {
                1 => current.navigation.selectOnUp,
                2 => current.navigation.selectOnRight,
                3 => current.navigation.selectOnLeft,
                _ => current.navigation.selectOnDown
            };
            if (next == null)
            {
                foreach (var selectable in Object.FindObjectsOfType<Selectable>())
                {
                    if (selectable != current && selectable.gameObject.activeInHierarchy)
                    {
                        next = selectable;
                        break;
                    }
                }
            }
            Select(next != null ? next.gameObject : null);
        }
    }
}
