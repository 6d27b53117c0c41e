using System;
using UI.Notifications;
using UnityEngine;
using Utilities;

/// <summary>
/// The shop's catalogs of cosmetic traits (shirts, shoes, bags, hats, eyes, clothes, wings and
/// bodies), each trait found by its id with its icon.
/// </summary>
public class ShopHandler : Singleton<ShopHandler>
{
    /// <summary>A trait of a catalog: its icon.</summary>
    [Serializable]
    public class TraitData
    {
        public Icon Icon = new Icon();
    }

    /// <summary>A catalog's traits by id.</summary>
    [Serializable]
    public class TraitCatalog
    {
        public SerializableDictionary<string, TraitData> TraitDatas = new SerializableDictionary<string, TraitData>();
    }

    /// <summary>The bodies: a body worn for a cosmetic, or the default body.</summary>
    [Serializable]
    public class BodyCatalog : TraitCatalog
    {
        public Sprite defaultBody;

        /// <summary>The icon of the body of the cosmetic id; without one, the default body (else the body shown now).</summary>
        public Icon GetBodyForCosmetic(Sprite current, string cosmeticId) =>
            !string.IsNullOrEmpty(cosmeticId) && TraitDatas.TryGetValue(cosmeticId, out TraitData body)
                ? body.Icon
                : new Icon { Sprite = defaultBody != null ? defaultBody : current };
    }

    public TraitCatalog Shirts = new TraitCatalog();
    public TraitCatalog Shoes = new TraitCatalog();
    public TraitCatalog Bags = new TraitCatalog();
    public TraitCatalog Hats = new TraitCatalog();
    public TraitCatalog Eyes = new TraitCatalog();
    public TraitCatalog Clothes = new TraitCatalog();
    public TraitCatalog Wings = new TraitCatalog();
    public BodyCatalog Body = new BodyCatalog();
}
