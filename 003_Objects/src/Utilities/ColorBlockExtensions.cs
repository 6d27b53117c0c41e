using UnityEngine;
using UnityEngine.UI;

namespace Utilities
{
    /// <summary>
    /// Copies of a button's colour block with one colour changed.
    /// </summary>
    public static class ColorBlockExtensions
    {
        public static ColorBlock WithNormal(this ColorBlock colors, Color color)
        {
            colors.normalColor = color;
            return colors;
        }

        public static ColorBlock WithHighlighted(this ColorBlock colors, Color color)
        {
            colors.highlightedColor = color;
            return colors;
        }
    }
}
