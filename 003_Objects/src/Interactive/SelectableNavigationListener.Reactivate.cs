using UnityEngine;
using UnityEngine.UI;

namespace Interactive
{
    public partial class SelectableNavigationListener
    {
        /// <summary>The selection goes to the first active selectable (the selected object went inactive).</summary>
        public void ReactivateSelect()
        {
            foreach (Selectable selectable in FindObjectsOfType<Selectable>())
                if (selectable.gameObject.activeInHierarchy && selectable.IsInteractable())
                {
                    SelectableSelector.Select(selectable.gameObject);
                    return;
                }
        }
    }
}
