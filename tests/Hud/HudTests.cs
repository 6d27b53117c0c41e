using Handlers.CommonHandlers.UIHandlers;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Hud
{
    /// <summary>The match's HUD and keys, from the start.</summary>
    public class HudTests
    {
        [Fact]
        public void InAMatchEscapeOpensTheClientSettingsAsOnTheMenuAndClosesThemAgain()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                GameObject settings = GlobalPanelsHandler.Instance.ClientSettingsPanel.gameObject;
                Assert.False(settings.activeSelf);
                Press("<Keyboard>/escape");
                Assert.True(settings.activeInHierarchy);
                Press("<Keyboard>/escape");
                Assert.False(settings.activeSelf);
            }
            finally
            {
                Leave(startScene);
            }
        }
    }
}
