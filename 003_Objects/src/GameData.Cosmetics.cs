using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's cosmetic entries by id: the hats, clothes, eyes and banners listed here, else made
/// from the sprite of that id in Resources/Cosmetics/(Hats|Clothes|Eyes|Banners).
/// </summary>
public partial class GameData
{

    public List<Objects.PlayerCosmetics.Hat> hats = new List<Objects.PlayerCosmetics.Hat>();
    public List<Objects.PlayerCosmetics.Clothing> clothes = new List<Objects.PlayerCosmetics.Clothing>();
    public List<Objects.PlayerCosmetics.Eyes> eyes = new List<Objects.PlayerCosmetics.Eyes>();
    public List<Objects.PlayerCosmetics.Banner> banners = new List<Objects.PlayerCosmetics.Banner>();

    /// <summary>The hat of that id (null when there is none).</summary>
    public Objects.PlayerCosmetics.Hat GetHatById(string id) =>
        hats.Find(h => h.id == id) ?? Made(id, "Hats", sprite => new Objects.PlayerCosmetics.Hat { id = id, sprite = sprite }, hats);

    public Objects.PlayerCosmetics.Clothing GetClothesById(string id) =>
        clothes.Find(c => c.id == id) ?? Made(id, "Clothes", sprite => new Objects.PlayerCosmetics.Clothing { id = id, sprite = sprite }, clothes);

    public Objects.PlayerCosmetics.Eyes GetEyesById(string id) =>
        eyes.Find(e => e.id == id) ?? Made(id, "Eyes", sprite => new Objects.PlayerCosmetics.Eyes { id = id, sprite = sprite }, eyes);

    public Objects.PlayerCosmetics.Banner GetBannerById(string id) =>
        banners.Find(b => b.id == id) ?? Made(id, "Banners", sprite => new Objects.PlayerCosmetics.Banner { id = id, sprite = sprite }, banners);

    // An entry made from the kind's sprite of that id, kept with the others; null without one.
    private static T Made<T>(string id, string kind, System.Func<Sprite, T> make, List<T> into) where T : class
    {
        Sprite sprite = string.IsNullOrEmpty(id) ? null : Resources.Load<Sprite>("Cosmetics/" + kind + "/" + id);
        if (sprite == null)
            return null;
        T entry = make(sprite);
        into.Add(entry);
        return entry;
    }
}
