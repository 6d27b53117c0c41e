using System;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Plays the Unity host's part: creates the game's starting classes and runs the player loop.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 && int.TryParse(args[0], out var n) ? n : 600;
            Debug.Log($"Host: running up to {frames} frames");
            if (Environment.GetEnvironmentVariable("HOST_INPUT") is string input && input.Length > 0) InputScript.Load(input);
            int run = EngineLoop.Run(frames);
            Debug.Log($"Host: ran {run} frames");
            return 0;
        }
    }
}
