using UnityEngine;

/// <summary>
/// The main menu's buttons: the banners, the pet of the week vote, gifting and playing the chosen map.
/// </summary>
public class MainMenuHandler : MonoBehaviour
{
    public const string PetOfTheWeekVotePopup = "PetOfTheWeekVotePopup";
    public const string SendGiftPanel = "SendGiftPanel";

    [SerializeField] private string contactUsUrl;
    [SerializeField] private string dodgeUrl;

    /// <summary>The map scene to play, as the map select panel chose it.</summary>
    public string selectedMap;

    public void ContactUsButton()
    {
        if (!string.IsNullOrEmpty(contactUsUrl))
            Application.OpenURL(contactUsUrl);
    }

    public void DodgeButton()
    {
        if (!string.IsNullOrEmpty(dodgeUrl))
            Application.OpenURL(dodgeUrl);
    }

    public void OpenPetOfTheWeekVotePopup() => PopupCanvas.Instance.Open(PetOfTheWeekVotePopup);

    public void SendGiftButton() => PopupCanvas.Instance.Open(SendGiftPanel);

    /// <summary>Refreshes the gift list.</summary>
    public void RefreshGiftButton() => FindObjectOfType<GiftboxEffects>()?.RefreshGifts();

    /// <summary>Loads the chosen map.</summary>
    public void BeginPlayingMap()
    {
        if (!string.IsNullOrEmpty(selectedMap))
            GameSceneManager.TransitionToScene(selectedMap);
    }
}
