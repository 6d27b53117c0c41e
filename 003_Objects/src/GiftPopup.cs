using TMPro;
using UnityEngine;

/// <summary>
/// The popup that tells the player its gift went out: to whom, in which box, what, and the message.
/// </summary>
public class GiftPopup : Singleton<GiftPopup>
{
    public GameObject panel;
    public TMP_Text summaryText;

    public string LastSummary { get; private set; }

    public void Open(string friendId, string giftBoxId, string giftId, string message, string nickname)
    {
        LastSummary = $"{nickname} sent {giftId} in {giftBoxId} to {friendId}: {message}";
        if (summaryText != null) summaryText.text = LastSummary;
        if (panel != null) panel.SetActive(true);
    }
}
