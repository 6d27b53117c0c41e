using Managers.PlayerManagers;
using MemoryPack;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Objects.PlayerRoles.Classic
{
    public partial class WitchDoctor
    {
        /// <summary>The witch doctor's replicated state: who is cursed.</summary>
        [MemoryPackable]
        public partial class Setters
        {
            public NetworkRefId? CursedPlayerId;
        }

        public const string AbilityReadySound = "ability_ready";

        private TMP_Text zoomedInMessage;
        private Image abilityFillBar;
        private AudioSource abilityReady;

        /// <summary>The bar that shows the curse's colour on the HUD.</summary>
        private Image AbilityFillBar
        {
            get
            {
                if (abilityFillBar != null) return abilityFillBar;
                var bar = new GameObject("Ability Fill Bar");
                bar.transform.SetParent(RoleSolidCanvas, false);
                return abilityFillBar = bar.AddComponent<Image>();
            }
        }

        /// <summary>The sound that tells the ability is ready.</summary>
        private AudioSource AbilityReady
        {
            get
            {
                if (abilityReady != null) return abilityReady;
                abilityReady = gameObject.AddComponent<AudioSource>();
                abilityReady.clip = AudioManager.Instance.GetSfx(AbilityReadySound);
                return abilityReady;
            }
        }

        /// <summary>Whether the local player zooms in now.</summary>
        private bool ZoomingInLocally() => zoomedIn;

        /// <summary>Shows the message while zoomed in; without one, the cursed player's name.</summary>
        private void ShowZoomedInMessage(string message = null)
        {
            if (zoomedInMessage == null)
            {
                var label = new GameObject("Zoomed In Message");
                label.transform.SetParent(RoleSolidCanvas, false);
                zoomedInMessage = label.AddComponent<TextMeshProUGUI>();
            }
            zoomedInMessage.text = message ?? (cursedPlayer != null ? cursedPlayer.Name : string.Empty);
            zoomedInMessage.gameObject.SetActive(true);
        }

        private void ClearZoomedInMessage()
        {
            if (zoomedInMessage != null) zoomedInMessage.gameObject.SetActive(false);
        }
    }
}
