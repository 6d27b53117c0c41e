using Handlers;
using Handlers.LoadingSceneHandlers;
using Managers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Start
{
    public class StartTests
    {
        /// <summary>Runs the host's start for a number of frames that keep to the clock, as the program does.</summary>
        static void RunStart(int frames)
        {
            EngineLoop.RealTime = true;
            try
            {
                Host.Program.Start();
                EngineLoop.Run(frames);
            }
            finally { EngineLoop.RealTime = false; }
        }

        /// <summary>Unloads what the start made: the scene's objects, the session and the Photon connection.</summary>
        static void Unload()
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Object.DestroyImmediate(root);
            PhotonNetwork.Disconnect();
        }

        [Fact]
        public void TheStartSignsInLoadsThePlayersDataAndOpensTheMenu()
        {
            try
            {
                RunStart(240);
                Assert.True(VerificationHandler.I.isSignedIn);
                Assert.True(MainManager.I.hasLoadedUnlockables);
                Assert.True(Object.FindObjectOfType<LoadingSceneHandler>().isLoaded);
                Assert.Equal(0, scr_MenuManager.I.currentMenu);
                Assert.True(scr_MenuManager.I.menus[0].activeSelf);
            }
            finally { Unload(); }
        }

        [Fact]
        public void AClientUnderTheServersVersionIsToldToUpdateAndLoadsNoFurther()
        {
            System.Environment.SetEnvironmentVariable("GAME_BACKEND_VERSION", "1.0.1");
            try
            {
                RunStart(240);
                Assert.Equal(4, scr_MenuManager.I.currentMenu);
                Assert.False(Object.FindObjectOfType<LoadingSceneHandler>().isLoaded);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("GAME_BACKEND_VERSION", null);
                Unload();
            }
        }
    }
}
