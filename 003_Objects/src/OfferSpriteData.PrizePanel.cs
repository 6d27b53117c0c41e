using UnityEngine;

public partial class OfferSpriteData
{
    /// <summary>The prize panel's tier banners and glows of the base tier, by quality.</summary>
    public Sprite[] prizePanelTier0Banners = new Sprite[0];

    public GameObject[] prizePanelTier0Glows = new GameObject[0];
}
