/*
 * Shows or hides the lost-and-found pickup object based on the mall data that a room refresh
 * delivers. RefreshData stores the list and rechecks visibility. PickUpItem hides the object and
 * queues ReceivedItem on the main-thread queue.
 */
using System.Collections;
using UnityEngine;

public class LostAndFoundHandler : MallRoomHandler
{
    #region Variables

    [SeparatorAttribute("Lost and Found Item", true)]
    [SerializeField] private LostAndFoundGiftHandler giftHandler = default;
    [SerializeField] private GameObject itemInteractable = default;

    private LostAndFound lostAndFound;

    #endregion

    #region Methods

    public override void RefreshData(MallPackage package)
    {
        lostAndFound = package.MallTitleData.lostAndFound;
        UpdateLostAndFoundInteractable();
    }

    private void UpdateLostAndFoundInteractable()
    {
        if (lostAndFound == null)
        {
            SetItemInteractable(false);
            return;
        }

        if (lostAndFound.Items.Count <= 0)
        {
            SetItemInteractable(false);
            return;
        }

        // Only the first item is checked, because both branches return. If that item is not yet
        // picked up, the object is shown; otherwise the object is hidden and the item is dropped
        // from the list. Returning right after Remove keeps the loop from moving on over a changed
        // list.
        foreach (var item in lostAndFound.Items)
        {
            if (!PlayerData.Instance.IsLostAndFoundPickedUp(item.unlockableId))
            {
                SetItemInteractable(true);
                return;
            }
            else
            {
                SetItemInteractable(false);
                lostAndFound.Items.Remove(item);
                return;
            }
        }
    }

    private void SetItemInteractable(bool enable)
    {
        itemInteractable.SetActive(enable);
    }

    public void PickUpItem()
    {
        // Disable interactable
        SetItemInteractable(false);

        // Get random item
        var rand = UnityEngine.Random.Range(0, lostAndFound.Items.Count);
        // The index runs from 0 to Count-1 (0–2 for three items), so the list must hold at least
        // one item.
        LostAndFoundItem item = lostAndFound.Items[rand];

        // Call Received time right away
        MonoBehaviourHelper.Instance.mainThreadOps.Enqueue(() => { StartCoroutine(ReceivedItem(true, "")); });
    }

    public IEnumerator ReceivedItem(bool pickedUp, string error)
    {
        yield return null;
    }

    #endregion
}
