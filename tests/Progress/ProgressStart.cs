using Handlers.MenuSceneHandlers;
using Managers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>The program from the start to its menu, with this machine's account on the backend as the start signs it in (issue 51).</summary>
    static class ProgressStart
    {
        /// <summary>This machine's account (made now if no start made it yet), with the balance of PAX given.</summary>
        public static GameBackend.Account Account(long pax)
        {
            GameBackend.Account account = GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, true, out _);
            account.Wallets["PAX"] = pax;
            return account;
        }

        public static void ToTheMenu()
        {
            StartToTheMenu();
            Assert.True(RunUntil(() => MenuSceneHandler.Instance != null, 60));
        }

        public static void Unload()
        {
            if (MainManager.HasInstance) Object.DestroyImmediate(MainManager.I.gameObject);
            PhotonNetwork.Disconnect();
        }
    }
}
