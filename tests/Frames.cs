using UnityEngine;

namespace Tests
{
    /// <summary>Steps the stand-in player loop as time passes in the game.</summary>
    static class Frames
    {
        /// <summary>Runs as many frames as fit in the given simulated seconds (rounded up).</summary>
        public static void Wait(float seconds)
        {
            for (int i = Mathf.CeilToInt(seconds / EngineLoop.FrameStep); i > 0; i--) EngineLoop.RunFrame();
        }
    }
}
