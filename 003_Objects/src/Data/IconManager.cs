using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The menu's icons, by name.
    /// </summary>
    public class IconManager : MonoBehaviour
    {
        public List<UnityEngine.Object> icons = new List<UnityEngine.Object>();

        /// <summary>The icon of the name and type, or null.</summary>
        public object GetValue(string name, Type type) => icons.Find(i => i != null && i.name == name && type.IsInstanceOfType(i));
    }
}
