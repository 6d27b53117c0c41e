using System.Linq;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public partial class MenuSceneHandler
    {
        /// <summary>Shows the main menu's canvas (and its objects) over the start game canvas.</summary>
        public void TransitionToMainMenuCanvas()
        {
            if (startGameCanvas != null) SetCanvas(startGameCanvas, false);
            if (mainCanvasAlpha != null) SetCanvas(mainCanvasAlpha, true);
            if (mainObjCanvasAlpha != null) SetCanvas(mainObjCanvasAlpha, true);
        }

        private static void SetCanvas(CanvasGroup canvas, bool shown)
        {
            canvas.alpha = shown ? 1f : 0f;
            canvas.interactable = shown;
            canvas.blocksRaycasts = shown;
        }

        /// <summary>Fills the lobby language dropdown with the languages and selects the one saved.</summary>
        private void UpdateLanguageDropdown()
        {
            if (languagesDropdown == null) return;
            languagesDropdown.ClearOptions();
            languagesDropdown.AddOptions(System.Enum.GetNames(typeof(SystemLanguage)).ToList());
            languagesDropdown.SetValueWithoutNotify(PlayerPrefs.GetInt(LANGUAGE_KEY, (int)SystemLanguage.English));
        }
    }
}
