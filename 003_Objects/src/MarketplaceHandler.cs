using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The marketplace's items (the grab packs on sale), each with the model it shows.</summary>
public class MarketplaceHandler : Singleton<MarketplaceHandler>
{
    [Serializable]
    public class MarketplaceItem
    {
        public string name;
        public GameObject model;
    }

    public List<MarketplaceItem> ItemsPurchasableGrabpacks = new List<MarketplaceItem>();

    public MarketplaceItem GetItemByName(string itemName, List<MarketplaceItem> items) => items.Find(item => item.name == itemName);
}
