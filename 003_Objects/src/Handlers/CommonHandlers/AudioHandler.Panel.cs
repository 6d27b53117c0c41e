using UnityEngine;

namespace Handlers.CommonHandlers
{
    public partial class AudioHandler
    {
        /// <summary>The buttons' sounds.</summary>
        public enum ButtonSound
        {
            click
        }

        public AudioSource buttonSource;
        public AudioClip clickClip;

        /// <summary>Whether a panel is open over the menu (the menu's sound is lowered meanwhile).</summary>
        public bool panelAudio;

        public void TogglePanelAudio(bool panelOpen)
        {
            panelAudio = panelOpen;
            AudioListener.volume = panelOpen ? 0.5f : 1f;
        }

        public void ToggleSound(ButtonSound sound)
        {
            if (buttonSource != null && sound == ButtonSound.click) buttonSource.PlayOneShot(clickClip);
        }
    }
}
