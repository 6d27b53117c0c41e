using UnityEngine;

/// <summary>The in-game debug panel (the scene's "DebugPanel" object).</summary>
public static class DebugManager
{
    /// <summary>Opens the debug panel, or closes it when open.</summary>
    public static void ToggleDebugPanel()
    {
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
        {
            Transform panel = root.name == "DebugPanel" ? root.transform : root.transform.Find("DebugPanel");
            if (panel != null)
            {
                panel.gameObject.SetActive(!panel.gameObject.activeSelf);
                return;
            }
        }
    }
}
