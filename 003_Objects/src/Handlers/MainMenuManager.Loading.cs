/*
 * Records which built-in loading screen was requested and opens the load manager's loading panel
 * when one exists.
 */
using UnityEngine;

namespace Handlers
{
    public partial class MainMenuManager
    {
        /// <summary>The loading screen being shown, if any.</summary>
        public static BuiltInLoadingScreen? ShownLoadingScreen { get; private set; }

        public static void OpenLoadingScreen(BuiltInLoadingScreen screen)
        {
            ShownLoadingScreen = screen;
            // The screen is recorded even when there is no load manager or panel.
            if (LoadManager.Instance && LoadManager.Instance.Loading != null) LoadManager.Instance.Loading.OpenPanel();
            Debug.Log($"[Menu] loading: {screen}");
        }
    }
}
