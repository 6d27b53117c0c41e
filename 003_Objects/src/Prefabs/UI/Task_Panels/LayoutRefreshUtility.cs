using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>Rebuilds layout groups at once instead of at the end of the frame.</summary>
    public static class LayoutRefreshUtility
    {
        /// <summary>Rebuilds the layout of the root and of every rect under it, deepest first.</summary>
        public static void RefreshLayoutGroupsImmediateAndRecursive(RectTransform root)
        {
            if (root == null) return;
            foreach (Transform child in root)
                if (child is RectTransform childRect)
                    RefreshLayoutGroupsImmediateAndRecursive(childRect);
            LayoutRebuilder.ForceRebuildLayoutImmediate(root);
        }
    }
}
