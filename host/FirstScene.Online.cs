using Handlers.MenuSceneHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Screen 0's Try Online button: at its place (StartSettings.Online), a click tries the menu online again.</summary>
    public static partial class FirstScene
    {
        static MainUIButtonHandler TryOnlineButton(GameObject canvas, MenuSceneHandler handler)
        {
            Button button = MatchScene.Button(canvas, "Try Online", StartSettings.TryOnlineButton);
            MainUIButtonHandler tryOnline = button.gameObject.AddComponent<MainUIButtonHandler>();
            tryOnline.button = button;
            // The online check refreshes the rooms (MenuSceneHandler.TryOnline).
            button.onClick.AddListener(() => handler.TryOnline(true));
            return MatchScene.Parts(tryOnline);
        }
    }
}
