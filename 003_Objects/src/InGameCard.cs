/*
 * Renders a Card from layered sprites. Blank and wild cards get a tinted base sprite, any other
 * card gets decal and goose sprites from the inventory, and the border colour follows the card's
 * colour flag.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class InGameCard : MonoBehaviour
{
    public SpriteRenderer border;
    public SpriteRenderer decal;
    public SpriteRenderer goose;
    public SpriteRenderer parts;

    public Sprite colourCard;
    public Sprite blankCard;
    public Sprite wildCard;
    public Sprite backCard;
    
    public void SetCard(Card card, bool stash = false)
    {
        ArchiveItemAsset archiveItem;
        int tintIndex;

        switch (card.card)
        {
            case Card.Decals.Blank:
                // A random of -1 picks a tint; integer Random.Range excludes its top, so 0 and 1
                // give WinterPeak, 2 gives SunsetGlow and 3 gives SummerSolstice.
                tintIndex = card.random == -1 ? Random.Range(0, 4) : card.random;
                parts.color = tintIndex <= 1 ? global.clrWinterPeak : (tintIndex <= 2 ? global.clrSunsetGlow : global.clrSummerSolstice);
                parts.sprite = blankCard;

                decal.sprite = null;

                goose.sprite = null;
                break;
            case Card.Decals.Wild:
                // Integer Range(0, 1) returns 0, which gives white; a preset random above 0 gives
                // the player white.
                tintIndex = card.random == -1 ? Random.Range(0, 1) : card.random;
                parts.color = tintIndex <= 0 ? Color.white : global.clrPlayerWhite;
                parts.sprite = wildCard;

                decal.sprite = null;

                goose.sprite = null;
                break;
            default:
                parts.color = Color.clear;
                parts.sprite = null;

                // The card value indexes the decal data and the goose field indexes the goose
                // data; parts is cleared so only those two sprites show.
                archiveItem = Inventory.instance.fetchMidGameDecalData((int)card.card);
                decal.sprite = archiveItem.archiveSprite;

                archiveItem = Inventory.instance.fetchMidGameGooseData((int)card.goose);
                goose.sprite = archiveItem.archiveSprite;
                break;
        }

        IsColor = card.isColor;
    }

    /// <summary>
    /// Write-only: true paints the border player white, false paints it the standard button colour.
    /// </summary>
    private bool IsColor
    {
        set { SetColor(value ? global.clrPlayerWhite : global.clrStandardButton); }
    }

    private void SetColor(Color color)
    {
        border.color = color;
    }
}
