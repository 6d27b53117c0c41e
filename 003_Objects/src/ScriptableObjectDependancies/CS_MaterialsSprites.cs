using UnityEngine;

namespace ScriptableObjectDependancies
{
    /// <summary>The kinds of material a task gives.</summary>
    public enum Task_MaterialTypes
    {
        Consumables,
        Fabric,
        Magnets,
        Metal,
        Wooden
    }

    /// <summary>The usables a player can hold.</summary>
    public enum Usable_T
    {
        Medium
    }

    /// <summary>The materials' pictures (the resources "Sprites/Materials/" and the material's name).</summary>
    public static class CS_MaterialsSprites
    {
        public static Sprite GetSprite(Task_MaterialTypes material) => Resources.Load<Sprite>("Sprites/Materials/" + material);
    }
}
