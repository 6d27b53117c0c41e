using UnityEngine;

namespace BetterUIElements
{
    /// <summary>
    /// A canvas group that sits under another: its alpha, interactable and raycast blocking follow
    /// the parent group's, every frame.
    /// </summary>
    public class UISubCanvasGroup : MonoBehaviour
    {
        private CanvasGroup parentCanvasGroup;
        private CanvasGroup canvasGroup;

        public void SetParentCanvasGroup(CanvasGroup parent)
        {
            parentCanvasGroup = parent;
            Follow();
        }

        private void LateUpdate() => Follow();

        private void Follow()
        {
            if (parentCanvasGroup == null)
                return;
            if (canvasGroup == null)
                canvasGroup = GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
            canvasGroup.alpha = parentCanvasGroup.alpha;
            canvasGroup.interactable = parentCanvasGroup.interactable;
            canvasGroup.blocksRaycasts = parentCanvasGroup.blocksRaycasts;
        }
    }
}
