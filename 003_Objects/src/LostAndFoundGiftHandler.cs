/*
 * Shows or hides the gift panel. In PickUpGift it waits one frame, hides the loading panel and
 * passes the picked item to the reward display.
 */
using Assets.Scripts.Handlers.LobbyHandlers;
using System.Collections;
using UnityEngine;

public class LostAndFoundGiftHandler : MonoBehaviour
{
    #region Variables

    [SerializeField] private GameObject giftPanel = default;
    [SerializeField] private GameObject loadingPanel = default;
    [SerializeField] private GiftReward reward = default;

    #endregion

    #region Methods

    public void OpenPanel()
    {
        giftPanel.SetActive(true);
    }

    public void ClosePanel()
    {
        giftPanel.SetActive(false);
    }

    /// <summary>
    /// Runs as a coroutine, so the caller must start it.
    /// </summary>
    public IEnumerator PickUpGift(LostAndFoundItem item)
    {
        yield return null;

        loadingPanel.SetActive(false);
        reward.SetupPanel(item);

        yield return null;
    }

    #endregion
}
