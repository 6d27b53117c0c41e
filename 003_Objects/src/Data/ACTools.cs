using System;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// Small helpers of the pet menus: colours from hex, array entry replacement and the equip icons.
    /// </summary>
    public static class ACTools
    {
        /// <summary>The colour of a hex code such as "3A843C" (white when it is not one).</summary>
        public static Color HexToColor(string hex) => ColorUtility.TryParseHtmlString("#" + hex, out var color) ? color : Color.white;

        /// <summary>The array with every entry equal to oldValue replaced by newValue.</summary>
        public static string[] StringArrayValueReplace(string oldValue, string newValue, string[] values) =>
            Array.ConvertAll(values, v => v == oldValue ? newValue : v);

        /// <summary>The icon of the equip action of the name, from the resources.</summary>
        public static Sprite GetEquipIcon(string name) => Resources.Load<Sprite>(name);
    }
}
