using Handlers.CommonHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Objects.UI
{
    /// <summary>
    /// The row as the settings panel's player list drives it: the player it shows, its cosmetics
    /// and colour, its volume and mic state, and its lobby buttons and popups.
    /// </summary>
    public partial class PlayerRow
    {
        [Header("Settings List")]
        [SerializeField] private Button voiceChatCategoryButton;
        [SerializeField] private GameObject[] popups = new GameObject[0];
        public SpriteRenderer VoiceChatArrowSpriteRenderer;

        /// <summary>The cosmetics the row shows (set with the player).</summary>
        public CosmeticsData cosmetics;

        /// <summary>The player's colour, shown on the icon.</summary>
        public Color rowColor = Color.white;

        /// <summary>The player's user id.</summary>
        public string UID => userId;

        /// <summary>Shows the player of the room list.</summary>
        public void Setup(RoomSystem.RoomPlayerData player)
        {
            userId = player.userID;
            gameObject.name = player.userID;
            if (playerName != null)
                playerName.text = player.nickname;
        }

        /// <summary>Shows the cosmetic of the type again (from the row's cosmetics).</summary>
        public void RefreshUnlockable(BaseUnlockablePrefabHandler.UnlockableType type)
        {
            if (cosmetics != null)
                LoadPlayerCosmetics(cosmetics, type);
        }

        public void RefreshColor()
        {
            if (icon != null)
                icon.color = rowColor;
        }

        public void SetPlayerVolume(float value) => SetVolumeSlider(value);

        /// <summary>Shows the player's mic state: blocked or disabled show their marks.</summary>
        public void UpdateMicStatus(MicStatus status)
        {
            currentStatus = status;
            if (micBlockedIndicator != null) micBlockedIndicator.SetActive(status == MicStatus.Blocked);
            if (noMicIndicator != null) noMicIndicator.SetActive(status == MicStatus.Disabled);
        }

        public void EnableVoiceChatCategoryButton(bool enable)
        {
            if (voiceChatCategoryButton != null)
                voiceChatCategoryButton.interactable = enable;
        }

        /// <summary>The buttons that act on the player in a lobby (report, host transfer, kick).</summary>
        public void EnableButtonsForLobby(bool enable)
        {
            if (reportButton != null) reportButton.interactable = enable;
            if (transferButton != null) transferButton.interactable = enable;
            if (kickButton != null) kickButton.interactable = enable;
        }

        public void CloseAllPopups()
        {
            foreach (var popup in popups)
                if (popup != null)
                    popup.SetActive(false);
            if (volumeSliderParent != null)
                volumeSliderParent.SetActive(false);
        }
    }
}
