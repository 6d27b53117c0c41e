using UnityEngine;

namespace Assets.Scripts.Handlers.LobbyHandlers
{
    public partial class GiftReward
    {
        /// <summary>Shows a lost and found item as the gift: the chest opens on the item's picture and name.</summary>
        public void SetupPanel(LostAndFoundItem item)
        {
            SetGiftActive(true);
            SetChestOpen(true);
            rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/{item.unlockableId}");
            text.text = item.unlockableId;
            SetSpriteActive(true);
        }
    }
}
