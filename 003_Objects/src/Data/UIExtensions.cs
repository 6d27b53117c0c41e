using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Data
{
    /// <summary>
    /// Shortcuts the pet menus use on their UI.
    /// </summary>
    public static class UIExtensions
    {
        /// <summary>Flips each object on or off.</summary>
        public static void ToggleActive(this IEnumerable<GameObject> objects)
        {
            foreach (var obj in objects)
                obj.SetActive(!obj.activeSelf);
        }

        /// <summary>Flips each group between shown and taking input, and hidden and not.</summary>
        public static void ToggleCanvas(this IEnumerable<CanvasGroup> groups)
        {
            foreach (var group in groups)
            {
                bool show = group.alpha < 1f;
                group.alpha = show ? 1f : 0f;
                group.interactable = show;
                group.blocksRaycasts = show;
            }
        }

        /// <summary>Scrolls to the top.</summary>
        public static void ResetToTop(this ScrollRect scrollRect) => scrollRect.verticalNormalizedPosition = 1f;

        /// <summary>The text with each word's first letter in upper case.</summary>
        public static string ToTitleCase(this string text) => CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text);
    }
}
