using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cosmetic preview character: the outfit it wears (by part number), the colour of its body,
/// the renderers of each role's character, and where the cosmetics attach to it.
/// </summary>
public class EquipmentController : Singleton<EquipmentController>
{
    /// <summary>The renderers of a role's character that show its hat and formal wear.</summary>
    [Serializable]
    public class AggressorHandle
    {
        public SpriteRenderer femaleHatRenderer;
        public SpriteRenderer maleHatRenderer;
        public SpriteRenderer femaleFormalRenderer;
    }

    /// <summary>A role's character in the preview.</summary>
    [Serializable]
    public class CharacterInGameRole
    {
        public RoleType role;
        public AggressorHandle aggressorHandle = new AggressorHandle();
    }

    /// <summary>The roles' characters, by role number; a role with none gets an empty one.</summary>
    public class RoleCharacters
    {
        private readonly List<CharacterInGameRole> characters;

        public RoleCharacters(List<CharacterInGameRole> characters) => this.characters = characters;

        public CharacterInGameRole this[int role] =>
            characters.Find(c => (int)c.role == role) ?? new CharacterInGameRole { role = (RoleType)role };
    }

    /// <summary>The body materials, by cosmetic kind and colour.</summary>
    public class CosmeticHandler
    {
        public Material GetMaterial(ECosmetics kind, ColorType color) => OutfitResourceHandler.Instance.GetMaterial(kind, color);
    }

    /// <summary>
    /// A character's outfit: the part worn in each slot (by number), its colour set, its gender and
    /// the cosmetics picked in the sandbox.
    /// </summary>
    public class EntityCosmetics
    {
        public int headTop;
        public int headBottom;
        public int hat;
        public int faceCovering;
        public int face;
        public UnlockableColors colors;
        public EGenderType gender;
        public SelectedCosmetics selectedCosmetics;

        public void SetSelectedCosmeticsSandbox(SelectedCosmetics cosmetics) => selectedCosmetics = cosmetics;
    }

    [SerializeField] private List<CharacterInGameRole> roleCharacters = new List<CharacterInGameRole>();
    [SerializeField] private Transform[] bodyParts = new Transform[0];
    /// <summary>Where the preview stands for each kind of entity (by AttachedEntityType).</summary>
    [SerializeField] private Transform[] entityParents = new Transform[0];
    /// <summary>Where the cosmetics sit for each attaching (by AttachingCosmeticType).</summary>
    [SerializeField] private Vector3[] cosmeticPositions = new Vector3[0];
    [SerializeField] private int outfitCount = 1;

    /// <summary>The material the body wears.</summary>
    public Material selectedColor;

    /// <summary>Whether attaching a cosmetic also wears it.</summary>
    public bool equipCosmetic = true;

    /// <summary>Whether the head wears the face covering rather than the hat.</summary>
    public bool hfToggle;

    public RoleType currentRoleType;

    public int HatID;
    public int OutfitID;
    public int FacialID;
    public int DoorFacialID;
    public int weirdFacialID;

    public readonly CosmeticHandler cosmeticHandler = new CosmeticHandler();
    public readonly EntityCosmetics playerCosmeticHandler = new EntityCosmetics();
    public readonly EntityCosmetics aggressorCosmeticHandler = new EntityCosmetics();

    public RoleCharacters characterInGameRole => new RoleCharacters(roleCharacters);

    /// <summary>The body material of that name; null when none is.</summary>
    public static Material GetSkinMaterial(string materialName) => OutfitResourceHandler.Instance.FindMaterial(materialName);

    /// <summary>The parts of the preview's body the cosmetics attach to.</summary>
    public Transform[] GetBodyParts() => bodyParts;

    /// <summary>Puts the preview where the kind of entity stands.</summary>
    public void SetEntityParent(AttachedEntityType type)
    {
        if ((int)type < entityParents.Length && entityParents[(int)type] != null)
            transform.SetParent(entityParents[(int)type], false);
    }

    /// <summary>Moves the preview's cosmetics to the place of the attaching; keepWorld keeps them where they are in the world.</summary>
    public void SetCosmeticsPosition(AttachingCosmeticType attaching, bool keepWorld)
    {
        if ((int)attaching >= cosmeticPositions.Length)
            return;
        if (keepWorld && transform.parent != null)
            transform.position = transform.parent.TransformPoint(cosmeticPositions[(int)attaching]);
        else
            transform.localPosition = cosmeticPositions[(int)attaching];
    }

    /// <summary>Wears the outfit of that number; -1 picks one at random.</summary>
    public void OutFitChanged(int outfit) => OutfitID = outfit < 0 ? UnityEngine.Random.Range(0, Mathf.Max(1, outfitCount)) : outfit;
}
