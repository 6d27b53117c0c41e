using UnityEngine;

namespace Core
{
    /// <summary>Finds the scene's objects by name, inactive ones included when asked.</summary>
    public static class ObservableGameObject
    {
        /// <summary>
        /// The first object with the name (and the tag, unless it is empty); with activeOnly false
        /// inactive objects count too. Null when there is none.
        /// </summary>
        public static GameObject FindGameObject(string name, string withTag = "", bool activeOnly = true)
        {
            FindObjectsInactive inactive = activeOnly ? FindObjectsInactive.Exclude : FindObjectsInactive.Include;
            foreach (Transform transform in Object.FindObjectsByType<Transform>(inactive, FindObjectsSortMode.None))
            {
                GameObject candidate = transform.gameObject;
                if (candidate.name == name && (string.IsNullOrEmpty(withTag) || candidate.CompareTag(withTag)))
                    return candidate;
            }

            return null;
        }
    }
}
