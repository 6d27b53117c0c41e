using UnityEngine;

namespace Objects.UI
{
    /// <summary>Finds transforms of the scene.</summary>
    public static class TransformUtils
    {
        /// <summary>The object of the name that the rows' players hang under; null when there is none.</summary>
        public static Transform FindGrandParent(string name)
        {
            GameObject found = GameObject.Find(name);
            return found != null ? found.transform : null;
        }
    }
}
