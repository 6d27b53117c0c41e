using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>The player's switch clicks, from the audio manager's clips of those names.</summary>
        public static class Sounds
        {
            public static void ClickSwitchUpAction()
            {
                if (AudioManager.Instance != null)
                    AudioManager.Instance.Play("ClickSwitchUp");
            }

            /// <summary>Plays the switch-down click on the source given.</summary>
            public static void ClickSwitchDown(AudioSource source)
            {
                AudioClip clip = AudioManager.Instance != null ? AudioManager.Instance.GetSfx("ClickSwitchDown") : null;
                if (source != null && clip != null)
                    source.PlayOneShot(clip);
            }
        }

        /// <summary>States forced on every player by the room.</summary>
        public static class Forced
        {
            /// <summary>Whether the room broadcasts an emergency in progress.</summary>
            public static bool RoomBroadcastEmergencyInProgress;
        }
    }
}
