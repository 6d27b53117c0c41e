using UnityEngine;

namespace Tests
{
    /// <summary>Runs the player loop for a stretch of simulated time.</summary>
    static class Frames
    {
        public static void Wait(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / EngineLoop.FrameStep); i >= 0; i--) EngineLoop.RunFrame();
        }
    }
}
