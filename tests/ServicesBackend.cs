using System;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The game's backend and services stand-ins (stubs/GameBackend, stubs/GameServicesBackend), as the tests reach them.</summary>
    public static class ServicesBackend
    {
        /// <summary>Runs frames until the condition holds (the answers come back through the player loop); false after 20 s
        /// (a loaded machine's first request, the HTTP stack not yet compiled, takes seconds).</summary>
        public static bool RunUntil(Func<bool> condition)
        {
            for (int i = 0; i < 2000; i++)
            {
                if (condition()) return true;
                EngineLoop.RunFrame();
                Thread.Sleep(10);
            }
            return condition();
        }

        /// <summary>
        /// This machine is new to the game: its device id goes, so its next sign-in makes it an account of its own (a test
        /// that leaves friends or gifts on its account leaves the next tests a new one), and the last account's session
        /// with the services (a static the tests' starts share) goes with it.
        /// </summary>
        public static void NewMachine()
        {
            System.IO.File.Delete(System.IO.Path.Combine(Application.persistentDataPath, "device-id"));
            ServicesManager.client = null;
        }

        /// <summary>The stand-ins started, and this machine's player signed in on them as the start signs it in.</summary>
        public static void SignIn()
        {
            global::Handlers.VerificationHandler.I.backendUrl = GameBackend.Start(Host.StartSettings.Version);
            Environment.SetEnvironmentVariable("GGD_SERVICES_URL", GameServicesBackend.Start());
            var signIn = global::Handlers.VerificationHandler.I.SignIn(global::Objects.ELoginMethodOptions.PC);
            // Run by the player loop (its answer's continuation comes back there), not waited on.
            Assert.True(RunUntil(() => signIn.IsCompleted) && signIn.Result);
        }
    }
}
