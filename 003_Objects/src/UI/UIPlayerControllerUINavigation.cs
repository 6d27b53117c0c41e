using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// A canvas's controller navigation: its focus points (the objects a controller lands on first),
    /// its selectables, and the focus point in use.
    /// </summary>
    public class UIPlayerControllerUINavigation : MonoBehaviour
    {
        private GameObject[] focusPoints = new GameObject[0];

        public readonly List<Selectable> selectables = new List<Selectable>();

        public int CurrentFocusPointIndex { get; private set; }

        public void SetMinControllerObject(GameObject[] objects)
        {
            focusPoints = objects ?? new GameObject[0];
        }

        /// <summary>Finds the canvas's selectables again (after its children changed).</summary>
        public void ForceUpdateSelectable()
        {
            selectables.Clear();
            selectables.AddRange(GetComponentsInChildren<Selectable>());
        }

        /// <summary>Selects the first focus point shown; false when none is.</summary>
        public bool SearchChildrenFocusPointAndTransferFocus()
        {
            for (int i = 0; i < focusPoints.Length; i++)
            {
                if (focusPoints[i] != null && focusPoints[i].activeInHierarchy)
                {
                    Focus(i);
                    return true;
                }
            }
            return false;
        }

        public void SetAndInvokeCurrentFocusPointIndex(int index)
        {
            if (index >= 0 && index < focusPoints.Length)
                Focus(index);
        }

        private void Focus(int index)
        {
            CurrentFocusPointIndex = index;
            if (EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(focusPoints[index]);
        }
    }
}
