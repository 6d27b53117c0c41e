/*
 * Dresses a player figure from a skin description by looking up body, hat, clothes and eyes
 * sprites in SkinPopup's collections by index, then applying the outfit recolors to the clothes.
 */
using Objects;
using UnityEngine;

public partial class CardGameTransitionPlayerHandler : MonoBehaviour
{
    public SpriteRenderer bodyRenderer;

    public SpriteRenderer hatRenderer;

    public SpriteRenderer clothesRenderer;

    public SpriteRenderer eyesRenderer;

    /// <summary>
    /// Each index must lie within its SkinPopup list or the lookup throws; the recolor runs after
    /// the clothes sprite is set.
    /// </summary>
    public void SetupPlayer(PlayableEntityInfo playerInfo)
    {
        bodyRenderer.sprite =
            SkinPopup.ins.bodies.Values[playerInfo.bodyIndex];
        hatRenderer.sprite =
            SkinPopup.ins.hats.Values[playerInfo.hatIndex];
        clothesRenderer.sprite =
            SkinPopup.ins.clothes.Values[playerInfo.outfitIndex];
        eyesRenderer.sprite =
            SkinPopup.ins.eyes.Values[playerInfo.faceIndex];
        SpriteEffects.Recolor(clothesRenderer, playerInfo.outfitRecolors);
    }
}
