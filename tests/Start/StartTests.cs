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
        /// <summary>
        /// Runs the host's start in frames that keep to the clock, as the program does, until the start-up has reached
        /// the screen (and, for the first screen, finished loading) or the frames run out.
        /// </summary>
        static void RunStart(int screen, int maxFrames = 1800)
        {
            EngineLoop.RealTime = true;
            try
            {
                Host.Program.Start();
                for (int i = 0; i < maxFrames; i++)
                {
                    EngineLoop.RunFrame();
                    var loading = Object.FindObjectOfType<LoadingSceneHandler>();
                    if (scr_MenuManager.I != null && scr_MenuManager.I.currentMenu == screen && (screen != 0 || loading != null && loading.isLoaded)) break;
                }
            }
            finally { EngineLoop.RealTime = false; }
        }

        /// <summary>Unloads what the start made: the scene's objects, the session and the Photon connection.</summary>
        static void Unload()
        {
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) Object.DestroyImmediate(root);
            // The main manager lives on across scenes.
            if (MainManager.HasInstance) Object.DestroyImmediate(MainManager.I.gameObject);
            PhotonNetwork.Disconnect();
        }

        [Fact]
        public void TheStartSignsInLoadsThePlayersDataAndOpensTheMenu()
        {
            try
            {
                RunStart(0);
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
                RunStart(4);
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
