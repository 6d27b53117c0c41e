/*
 * Specializes the collectable tile for cards. It never shows the tier border and looks up global
 * sprites under the Cards category. Its purchase notification uses an inventory key made from the
 * Cards key prefix plus the card database key picked by dropSource, rather than uniqueName.
 * SetBought seeds that key so CheckIfLocked can index it directly. Lock state comes from the
 * current section status.
 */
using Objects;
using Handlers.GameHandlers;
using Handlers.LobbyHandlers;
using UnityEngine;
using UnityEngine.UI;

public class CardPrefabHandler : BaseUnlockablePrefabHandler
{
    [Header("Card UI")] [SerializeField] private Image selectedOutline;

    [SerializeField] private Image noneIcon;

    /// <summary>
    /// Unlike the base version, this does not activate the tile or call SetTier. The loading
    /// animation is always reset here, whatever the item's type.
    /// </summary>
    public override void Initialize(CollectablesTabHandler tab)
    {
        currentTab = tab;
        
        if (unlockableInfo.uniqueName != "-1")
        {
            SetBought();
        }
        else
        {
            HideCardImage();
        }

        border.gameObject.SetActive(false);
        image.enabled = false;
        image.sprite = null;
        image.type = Image.Type.Simple;

        if (loadingAnim != null)
        {
            loadingAnim.SetActive(false);
            if (unlockableInfo.sprite == null ||
                (!string.IsNullOrEmpty(unlockableInfo.remoteLink) && !unlockableInfo.isRemoteDone))
            {
                loadingAnim.SetActive(true);
            }
            else
            {
                image.sprite = unlockableInfo.sprite;
                image.enabled = true;
            }
        }

        // Like the base path, but lookups use the Cards category and the fallback also sets
        // tiling. When no sprite is found at all, the image is hidden.
        if (UnlockersGlobalManager.IsSpriteUnlocker(unlockableInfo.type, (int)UnlockableType.Cards))
        {
            UnlockableGlobalData globalData;
            Sprite sprite = UnlockersGlobalManager.GetSprite(unlockableInfo.uniqueName);

            if (!string.IsNullOrEmpty(unlockableInfo.uniqueName) && sprite != null)
            {
                globalData = UnlockersGlobalManager.GetSpriteUnlockerData(unlockableInfo.uniqueName, out _);

                image.preserveAspect = globalData.previewMode == 3;
                image.sprite = sprite;
                image.type = globalData.previewMode switch
                {
                    2 => Image.Type.Tiled,
                    _ => Image.Type.Simple
                };

                image.enabled = true;
            }
            else
            {
                var sprites = UnlockersGlobalManager.GetUnlockableDataSprite((int)unlockableInfo.type, (int)UnlockableType.Cards);

                if (sprites != null)
                {
                    globalData = UnlockersGlobalManager.GetSpriteUnlockerData((int)unlockableInfo.type, (int)UnlockableType.Cards);

                    image.preserveAspect = globalData.previewMode == 3;
                    image.sprite = sprites;

                    image.type = globalData.previewMode switch
                    {
                        2 => Image.Type.Tiled,
                        _ => Image.Type.Simple
                    };

                    image.enabled = true;
                }
                else
                {
                    HideCardImage();
                }
            }
        }

        if (loadingAnim != null)
        {
            if (!gameObject.activeInHierarchy) return;
            // Shown whenever no sprite was assigned. This differs from the base version, which
            // reuses the earlier loading test.
            loadingAnim.SetActive(image.sprite == null);
        }
    }

    public override void SetBought()
    {
        if (unlockNotification != null)
        {
            // The key is the inventory prefix for type 7 (Cards) followed by
            // GetCardDatabaseKeys()[dropSource], so dropSource must be a valid index into that
            // list.
            var key = $"{UserInventoryKeysCatalogue.GetUserInventoryKeyById((int)UnlockableType.Cards)}{GameCodeDatabase.GetCardDatabaseKeys()[unlockableInfo.dropSource]}";

            if (!FirebaseDBManager.playerInventory.ContainsKey(key))
            {
                // Adds the key with 0 so the direct indexer in CheckIfLocked finds it.
                FirebaseDBManager.playerInventory[key] = 0;
            }
            
            unlockNotification.SetActive(!FirebaseDBManager.playerInventory[key].Equals(0)
                                         && GameHandler.InventoryMetadataController.HasFlag(key, InventoryMetadataFlags.InventoryNoc));
        }

        favouriteButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Always returns false. "-1" and "none" are the empty card choice, shown as unlocked. Other
    /// cards only set isUnlocked from the section status, for the notification below.
    /// </summary>
    public override bool CheckIfLocked()
    {
        border.gameObject.SetActive(false);

        bool isUnlocked = false;

        if (unlockableInfo.uniqueName == "-1" || unlockableInfo.uniqueName == "none")
        {
            lockObject.SetActive(false);
            unlockedObject.SetActive(true);

            image.enabled = true;
        }
        else
        {
            SectionStatus section = GameHandler.CurrentSectionStatus;
            section.HasCollectableKeyBeenUnlocked(unlockableInfo.uniqueName, out isUnlocked);
        }

        if (unlockNotification == null) return false;

        // The notification needs all three: unlocked in the section, a count above 0 under the
        // card key, and the InventoryNoc flag.
        unlockNotification.SetActive(
            isUnlocked &&
            FirebaseDBManager.playerInventory[
                $"{UserInventoryKeysCatalogue.GetUserInventoryKeyById((int)UnlockableType.Cards)}{GameCodeDatabase.GetCardDatabaseKeys()[unlockableInfo.dropSource]}"
            ] > 0 &&
            GameHandler.InventoryMetadataController.HasFlag(
                $"{UserInventoryKeysCatalogue.GetUserInventoryKeyById((int)UnlockableType.Cards)}{GameCodeDatabase.GetCardDatabaseKeys()[unlockableInfo.dropSource]}",
                InventoryMetadataFlags.InventoryNoc
            )
        );
        return false;
    }

    /// <summary>
    /// Leaves the image disabled with no sprite.
    /// </summary>
    private void HideCardImage()
    {
        image.enabled = true;

        image.sprite = null;
        image.enabled = false;
    }
}
