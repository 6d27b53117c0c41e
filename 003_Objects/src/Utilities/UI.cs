using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Utilities
{
    /// <summary>Selection helpers of the menus.</summary>
    public static class UI
    {
        /// <summary>
        /// Selects, for the event system, the live interactable selectable under the root that is nearest
        /// the current selection (the first one when nothing is selected).
        /// </summary>
        public static void SetClosestSelectable(GameObject root)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem == null || root == null)
                return;

            GameObject current = eventSystem.currentSelectedGameObject;
            Selectable closest = null;
            float closestDistance = float.MaxValue;

            foreach (Selectable selectable in root.GetComponentsInChildren<Selectable>())
            {
                if (!selectable.isActiveAndEnabled || !selectable.interactable)
                    continue;

                float distance = current == null ? 0f : Vector3.Distance(current.transform.position, selectable.transform.position);
                if (closest != null && distance >= closestDistance)
                    continue;

                closest = selectable;
                closestDistance = distance;
            }

            if (closest != null)
                eventSystem.SetSelectedGameObject(closest.gameObject);
        }
    }
}
