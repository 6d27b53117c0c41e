using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Finds objects of the scene that inactive ones hide from the usual lookups.</summary>
public static class SearchInactiveObjects
{
    /// <summary>The root object of the active scene with the name, active or not; null when there is none.</summary>
    public static GameObject FindTopParent(string name)
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            if (root.name == name)
                return root;
        }

        return null;
    }
}
