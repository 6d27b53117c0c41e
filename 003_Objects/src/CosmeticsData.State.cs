using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// What an entity shows besides its worn ids: facing, light and highlight flags, the blink sprite,
/// the body's animator controllers, and the spawned fart.
/// </summary>
public partial class CosmeticsData
{
    public bool facingRight;
    public bool light;
    public bool highlight = true;
    public Sprite clothesBlinkSprite;
    public FartHandler CurrentFart;

    /// <summary>
    /// Body animator controllers keyed by whether they are the linked (outfit) controller.
    /// </summary>
    public Dictionary<bool, RuntimeAnimatorController> BodyControllersDictionary = new Dictionary<bool, RuntimeAnimatorController>();

    public CosmeticsData() : this(Empty()) { }

    public int feathers { get => feather; set => feather = value; }
    public string hatId => hat;
    public string clothesId => clothes;
    public string eyesId => eyes;
    public string petId => pet;
    public string fartId => fart;
    public string stingerId => stinger;
    public string cardId => card;
    public string bannerId => banner;

    /// <summary>
    /// The chosen title and the colour index of the feathers.
    /// </summary>
    public string titleId;
    public int colorCode;

    /// <summary>
    /// Copies every worn id and flag of the source into this object.
    /// </summary>
    public void CloneForObject(CosmeticsData source)
    {
        feather = source.feather;
        hat = source.hat;
        clothes = source.clothes;
        eyes = source.eyes;
        fart = source.fart;
        pet = source.pet;
        stinger = source.stinger;
        banner = source.banner;
        card = source.card;
        facingRight = source.facingRight;
        light = source.light;
        highlight = source.highlight;
        clothesBlinkSprite = source.clothesBlinkSprite;
    }

    /// <summary>
    /// True when the clothes are a real outfit rather than the empty marker.
    /// </summary>
    public bool HasCustomOutfit() => !string.IsNullOrEmpty(clothes) && clothes != CST_EMPTY_CLOTHES;

    public bool HasCustomOutfit(string id) => id != null && (clothes == id || hat == id || eyes == id);

    public bool HasCustomOutfit(BaseUnlockablePrefabHandler.UnlockableType type)
    {
        switch (type)
        {
            case BaseUnlockablePrefabHandler.UnlockableType.Hat:
            case BaseUnlockablePrefabHandler.UnlockableType.Hats:
                return !string.IsNullOrEmpty(hat) && hat != CST_EMPTY_HATS;
            case BaseUnlockablePrefabHandler.UnlockableType.Eyes:
                return !string.IsNullOrEmpty(eyes) && eyes != CST_EMPTY_EYES;
            default:
                return HasCustomOutfit();
        }
    }

    /// <summary>
    /// The id as worn: a missing id stands for the empty clothes marker.
    /// </summary>
    public void CheckCosmeticFromID(out string modifiedId, string id)
    {
        modifiedId = string.IsNullOrEmpty(id) ? CST_EMPTY_CLOTHES : id;
    }

    /// <summary>
    /// The group of an id is its name before the last '_' (the slot suffix).
    /// </summary>
    public void CheckCosmeticGroupFromID(out string groupId, string id)
    {
        int split = id == null ? -1 : id.LastIndexOf('_');
        groupId = split > 0 ? id.Substring(0, split) : id;
    }
}
