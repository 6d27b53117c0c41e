/*
 * Tribute notification card that dresses a goose portrait in a player's active cosmetics.
 */
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Notifications
{
    public partial class TributeNotification : NotificationBase
    {
        [Header("Goose")]
        [SerializeField] private Image hat;
        [SerializeField] private Image clothes, eyes, body;

        [Header("Tribute")]
        [SerializeField] private TextMeshProUGUI label;

        public void SetPlayer(PlayableEntity entity)
        {
            PlayableEntity player = entity;

            // Hat, clothes and eyes without an active cosmetic are cleared. A missing body instead
            // falls back to the shop's body lookup from the current sprite, and an id that matches
            // no cosmetic table clears its slot inside SetCosmeticSprite.
            if (player.Cosmetics.ActiveCosmetics.TryGetValue(HatData.COSMETIC_ID, out string hatId))
                SetCosmeticSprite(hatId, hat);
            else hat.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(ClothesData.COSMETIC_ID, out string clothesId))
                SetCosmeticSprite(clothesId, clothes);
            else clothes.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(EyesData.COSMETIC_ID, out string eyesId))
                SetCosmeticSprite(eyesId, eyes);
            else eyes.sprite = null;

            if (player.Cosmetics.ActiveCosmetics.TryGetValue(BodyData.COSMETIC_ID, out string bodyId))
                SetCosmeticSprite(bodyId, body);
            else body.sprite = ShopHandler.Instance.Body.GetBodyForCosmetic(body.sprite, string.Empty).Sprite;
        }
    }
}
