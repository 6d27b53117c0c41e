using UnityEngine;

namespace Tests
{
    /// <summary>Runs the player loop for a stretch of simulated time, and makes objects a prefab would hold.</summary>
    static class Frames
    {
        public static void Wait(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / EngineLoop.FrameStep); i >= 0; i--) EngineLoop.RunFrame();
        }

        /// <summary>An inactive object, so its components wait for their fields before Awake runs.</summary>
        public static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }
}
