using System.Linq;
using UnityEngine;

/// <summary>The shop's list of other items; it shows what a mystery offer may hold.</summary>
public class MiscItemsList : MonoBehaviour
{
    /// <summary>Opens the mystery panel on the offer of that id (the one a shop pack shows).</summary>
    public void ShowMysteryOfferContent(string offerId)
    {
        ShopPackHandler pack = FindObjectsOfType<ShopPackHandler>().FirstOrDefault(p => p.Offer != null && p.Offer.id == offerId);
        MysteryItemPanelHandler panel = FindObjectOfType<MysteryItemPanelHandler>(true);
        if (pack != null && panel != null)
            panel.OpenPanel(pack.Offer);
    }
}
