using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Settings
{
    /// <summary>How a navigated list scrolls: its scroll rect, the margins kept above and below the selection, and the objects left out.</summary>
    public class ScrollRectConfigInfo
    {
        public readonly ScrollRect scrollRect;
        public readonly float topMargin;
        public readonly float bottomMargin;
        public readonly List<GameObject> excludeElements = new List<GameObject>();

        public ScrollRectConfigInfo(ScrollRect scrollRect, float topMargin, float bottomMargin)
        {
            this.scrollRect = scrollRect;
            this.topMargin = topMargin;
            this.bottomMargin = bottomMargin;
        }
    }
}
