using Assets.Scripts.Objects;
using UnityEngine;

/// <summary>The card as a shop pack lays it out: its look (secret or revealed), its place in the pack's row, and its size.</summary>
public partial class OfferCardHandler
{
    /// <summary>The width of one card in a pack's row.</summary>
    private const float PACK_CARD_SPACING = 160f;

    /// <summary>
    /// A secret card shows its back with the secret text; a revealed one shows its tier's card and
    /// colours, the cosmetic's picture and its kind.
    /// </summary>
    public void Setup(ECosmeticOfferCardType type, UnlockableBannerTier tier, string cosmeticType, Sprite cosmeticSprite, string secretText)
    {
        gameObject.SetActive(true);
        bool secret = type == ECosmeticOfferCardType.Secret;
        card.sprite = secret || tier == null || tier.cardBackground == null ? defaultCard : tier.cardBackground;
        if (tier != null)
        {
            card.color = tier.cardColor;
            frame.color = tier.frameColor;
        }
        cosmeticTypeSprite.sprite = secret ? null : cosmeticSprite;
        cosmeticTypeSprite.gameObject.SetActive(!secret && cosmeticSprite != null);
        cosmeticTitle.text = secret ? secretText : cosmeticType;
    }

    /// <summary>The card's place: the index-th of the count cards, centred in the row, drawn in its slot's order.</summary>
    public void SetPosition(int index, int count, int slot)
    {
        RectTransform rect = transform as RectTransform;
        if (rect != null)
            rect.anchoredPosition = new Vector2((index - (count - 1) / 2f) * PACK_CARD_SPACING, rect.anchoredPosition.y);
        transform.SetSiblingIndex(Mathf.Clamp(slot, 0, Mathf.Max(0, transform.parent != null ? transform.parent.childCount - 1 : 0)));
    }

    public void ScaleCard(float scale) => transform.localScale = Vector3.one * scale;
}
