/*
 * Checks the unlockable tile's lock state, which follows the player's inventory count and
 * purchased cosmetics. The favourite button is offered only while the tile is unlocked, and a
 * click marks the item as a favourite. It also checks initialisation when the item's picture is
 * already loaded. The first test writes shared static inventory, metadata and purchase tables, so
 * its finally block removes its key from each.
 */
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class BaseUnlockablePrefabHandlerTests
    {
        [Fact]
        public void ATileIsLockedUntilOwnedOrHeldAndOnlyAnUnlockedOneOffersAFavouriteThatAClickToggles()
        {
            var holder = new GameObject("tile");
            // The holder stays inactive so no Unity startup callback runs before the tile's fields
            // are filled in.
            holder.SetActive(false);
            var tile = holder.AddComponent<BaseUnlockablePrefabHandler>();
            tile.unlockableInfo = new UnlockableInfo { uniqueName = "hat_test_crown" };
            tile.lockObject = new GameObject("lock");
            tile.unlockedObject = new GameObject("unlocked");
            tile.loadingAnim = new GameObject("loading");
            tile.favouriteButton = new GameObject("favourite").AddComponent<Button>();
            var icon = new GameObject("icon").AddComponent<Image>();
            Set(tile, "favouriteIcon", icon);
            var sprites = ScriptableObject.CreateInstance<UnlockableUIData>();
            sprites.favouriteSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            Set(tile, "unlockableUIData", sprites);
            try
            {
                // With a count of 0 the tile is locked, the lock object shows and the favourite
                // button is hidden.
                FirebaseDBManager.playerInventory["hat_test_crown"] = 0;
                Assert.True(tile.CheckIfLocked());
                Assert.True(tile.lockObject.activeSelf && !tile.favouriteButton.gameObject.activeSelf);

                FirebaseDBManager.playerInventory["hat_test_crown"] = 2;
                Assert.False(tile.CheckIfLocked());
                Assert.True(tile.unlockedObject.activeSelf && tile.favouriteButton.gameObject.activeSelf);

                // The click stores the favourite flag in the inventory metadata and swaps the icon
                // to the favourite sprite.
                tile.favouriteButton.onClick.Invoke();
                Assert.True(FirebaseDBManager.playerInventoryMeta["hat_test_crown"].fav);
                Assert.Same(sprites.favouriteSprite, icon.sprite);

                FirebaseDBManager.playerInventory.Remove("hat_test_crown");
                Assert.True(tile.CheckIfLocked());
                // With its inventory key removed the tile locks again; a purchase record then
                // unlocks it even with a count of 0.
                PlayerSettings.UserPurchasedCosmetics["hat_test_crown"] = true;
                FirebaseDBManager.playerInventory["hat_test_crown"] = 0;
                Assert.False(tile.CheckIfLocked());
            }
            finally
            {
                FirebaseDBManager.playerInventory.Remove("hat_test_crown");
                FirebaseDBManager.playerInventoryMeta.Remove("hat_test_crown");
                PlayerSettings.UserPurchasedCosmetics.Remove("hat_test_crown");
            }
        }

        [Fact]
        public void ATileWhosePictureIsLoadedShowsItWithoutTheSpinner()
        {
            var tile = new GameObject("tile").AddComponent<BaseUnlockablePrefabHandler>();
            tile.image = new GameObject("image").AddComponent<Image>();
            tile.loadingAnim = new GameObject("loading");
            var picture = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            tile.unlockableInfo = new UnlockableInfo { uniqueName = "hat_test_crown", sprite = picture };
            try
            {
                // The item's sprite is already set, so initialising with null shows it at once and
                // leaves the loading spinner off.
                tile.Initialize(null);
                Assert.True(tile.image.enabled);
                Assert.Same(picture, tile.image.sprite);
                Assert.False(tile.loadingAnim.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(tile.gameObject);
            }
        }
    }
}
