using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The outfits' resources: the body materials by cosmetic kind and colour, the cosmetics' sprite
/// atlases by keyword, and the check mark sprite.
/// </summary>
public class OutfitResourceHandler : Singleton<OutfitResourceHandler>
{
    /// <summary>The materials of a cosmetic kind, by colour.</summary>
    [Serializable]
    public class MaterialRow
    {
        public Material[] materials = new Material[0];
    }

    [SerializeField] private MaterialRow[] materialRows = new MaterialRow[0];
    [SerializeField] private List<SpriteAtlas> cosmeticsAtlases = new List<SpriteAtlas>();

    public Sprite checkMarkSprite;

    private Material[][] materials;

    /// <summary>The body materials: [ECosmetics][ColorType] (a missing one is null).</summary>
    public Material[][] materialPlayer
    {
        get
        {
            if (materials != null)
                return materials;
            materials = new Material[(int)ECosmetics.Max][];
            for (int kind = 0; kind < materials.Length; kind++)
            {
                materials[kind] = new Material[Mathf.Max((int)ColorType.MaxLength, (int)ColorSkinType.MaxLength)];
                if (kind < materialRows.Length && materialRows[kind] != null)
                    Array.Copy(materialRows[kind].materials, materials[kind], Mathf.Min(materialRows[kind].materials.Length, materials[kind].Length));
            }
            return materials;
        }
    }

    public Material GetMaterial(ECosmetics kind, ColorType color) =>
        (int)kind < materialPlayer.Length && (int)color < materialPlayer[(int)kind].Length ? materialPlayer[(int)kind][(int)color] : null;

    /// <summary>The body material of that name; null when none is.</summary>
    public Material FindMaterial(string materialName)
    {
        foreach (Material[] row in materialPlayer)
        {
            foreach (Material material in row)
            {
                if (material != null && material.name == materialName)
                    return material;
            }
        }
        return null;
    }

    /// <summary>The sprite atlas of the cosmetics of the keyword; null when there is none.</summary>
    public SpriteAtlas GetCosmeticsSpriteAtlas(string keyword) =>
        cosmeticsAtlases.Find(a => a != null && string.Equals(a.name, keyword, StringComparison.OrdinalIgnoreCase));

    /// <summary>The outcome's character takes the gender it names.</summary>
    public void UnlockContentGender(GooseRewardsStoryHandler.Mystery outcome)
    {
        if (outcome.selectedObtainee != null && Enum.TryParse(outcome.genderName, out EGenderType gender))
            outcome.selectedObtainee.gender = gender;
    }
}

/// <summary>
/// The goose rewards' story: what a mystery reward gives and to whom.
/// </summary>
public static class GooseRewardsStoryHandler
{
    /// <summary>A mystery reward's outcome: the character that obtains it and the gender it gives.</summary>
    public class Mystery
    {
        public EquipmentController.EntityCosmetics selectedObtainee;
        public string genderName;
    }
}
