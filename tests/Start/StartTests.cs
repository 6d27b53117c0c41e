/*
 * Runs the game's start through StartToTheMenu and checks where it stops. A normal start ends
 * signed in, with unlockables and loading done and menu 0 showing. With GAME_BACKEND_VERSION set
 * so the client is under the server's version, it stops on menu 4 with loading unfinished. Each
 * test leaves the room in a finally block, so a failed assert does not leave the next test inside
 * a started session.
 */
using Handlers;
using Handlers.LoadingSceneHandlers;
using Managers;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Start
{
    public class StartTests
    {
        [Fact]
        public void TheStartSignsInLoadsThePlayersDataAndOpensTheMenu()
        {
            try
            {
                StartToTheMenu();
                Assert.True(VerificationHandler.I.isSignedIn);
                Assert.True(MainManager.I.hasLoadedUnlockables);
                Assert.True(Object.FindObjectOfType<LoadingSceneHandler>().isLoaded);
                Assert.Equal(0, scr_MenuManager.I.currentMenu);
                Assert.True(scr_MenuManager.I.menus[0].activeSelf);
            }
            finally { LeaveTheRoom(); }
        }

        [Fact]
        public void AClientUnderTheServersVersionIsToldToUpdateAndLoadsNoFurther()
        {
            System.Environment.SetEnvironmentVariable("GAME_BACKEND_VERSION", "1.0.1");
            try
            {
                StartToTheMenu(4);
                Assert.Equal(4, scr_MenuManager.I.currentMenu);
                Assert.False(Object.FindObjectOfType<LoadingSceneHandler>().isLoaded);
            }
            finally
            {
                // Clearing the variable keeps the raised version from reaching later tests in the
                // same process.
                System.Environment.SetEnvironmentVariable("GAME_BACKEND_VERSION", null);
                LeaveTheRoom();
            }
        }
    }
}
