using System;
using System.Linq;
using System.Reflection;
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
            // The game's backend: its stand-in on this machine, serving this build's version.
            Handlers.VerificationHandler.I.backendUrl = GameBackend.Start(Application.version);
            RunInitializeOnLoadMethods(RuntimeInitializeLoadType.BeforeSceneLoad);
            RunInitializeOnLoadMethods(RuntimeInitializeLoadType.AfterSceneLoad);
            int run = EngineLoop.Run(frames);
            Debug.Log($"Host: ran {run} frames");
            return 0;
        }

        /// <summary>
        /// Calls the game's [RuntimeInitializeOnLoadMethod] methods of one load type, as Unity does at start.
        /// </summary>
        static void RunInitializeOnLoadMethods(RuntimeInitializeLoadType loadType)
        {
            var methods = typeof(SROptions).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == loadType);
            foreach (var method in methods)
            {
                try { method.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }
}
