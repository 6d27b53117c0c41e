using Managers.GameManagers;
using TMPro;
using UnityEngine;

namespace Managers
{
    /// <summary>The HUD: its group of elements, the microphone image, and the mode's game line.</summary>
    public class HudUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text gameUIText;

        public HudGroup HudGroup;
        public MicrophoneImage UIMicrophoneImage;

        /// <summary>The mode that last set the game line, and the data it set.</summary>
        public GameModeManager GameUIOwner { get; private set; }
        public object[] GameUIData { get; private set; }

        /// <summary>The mode's data goes on the HUD's game line.</summary>
        public void SetGameUI(GameModeManager owner, object[] data)
        {
            GameUIOwner = owner;
            GameUIData = data;
            if (gameUIText != null)
                gameUIText.text = string.Join(" ", data ?? new object[0]);
        }
    }

    /// <summary>The HUD's elements, shown or hidden together.</summary>
    public class HudGroup : MonoBehaviour
    {
        [SerializeField] private CanvasGroup group;

        public bool IsVisible { get; private set; } = true;

        public void SetVisible(bool visible)
        {
            IsVisible = visible;
            CanvasGroup canvasGroup = group != null ? group : GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.alpha = visible ? 1f : 0f;
                canvasGroup.interactable = visible;
                canvasGroup.blocksRaycasts = visible;
            }
            else
                gameObject.SetActive(visible);
        }
    }

    /// <summary>The microphone image of the HUD; with displaysDebugData it shows the voice's debug data too.</summary>
    public class MicrophoneImage : MonoBehaviour
    {
        public bool displaysDebugData;
    }
}
