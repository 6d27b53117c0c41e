using System;
using System.Collections.Generic;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// The kinds of unlockable pictures (numbered as the unlockable types they come from).
    /// </summary>
    public enum SpriteUnlockableType
    {
        None,
        Hats,
        Clothes,
        Eyes
    }

    /// <summary>
    /// The gradients an NPC's colours are drawn with.
    /// </summary>
    public enum GradientType
    {
        Linear,
        Radial,
        Angular
    }

    /// <summary>
    /// The unlockables' materials, by name (npc_gradient, hats, clothes, eyes).
    /// </summary>
    [Serializable]
    public class UnlockableMaterials
    {
        public Material npc_gradient { get; set; }
        public Material hats { get; set; }
        public Material clothes { get; set; }
        public Material eyes { get; set; }
    }

    /// <summary>
    /// The unlockables' materials and their pictures by kind, gradient and preset; the pictures are the resources
    /// under Unlockables/{kind}/{gradient}, in order.
    /// </summary>
    public class UnlockableAssets : Singleton<UnlockableAssets>
    {
        public const string SpritesFolder = "Unlockables/";

        public UnlockableMaterials unlockableMaterials = new UnlockableMaterials();

        public readonly Dictionary<SpriteUnlockableType, Dictionary<GradientType, Dictionary<int, Sprite>>> unlockableSpriteDictionary =
            new Dictionary<SpriteUnlockableType, Dictionary<GradientType, Dictionary<int, Sprite>>>();

        protected override void Awake()
        {
            base.Awake();
            foreach (SpriteUnlockableType kind in Enum.GetValues(typeof(SpriteUnlockableType)))
            {
                var byGradient = new Dictionary<GradientType, Dictionary<int, Sprite>>();
                foreach (GradientType gradient in Enum.GetValues(typeof(GradientType)))
                {
                    var presets = new Dictionary<int, Sprite>();
                    Sprite[] sprites = Resources.LoadAll<Sprite>($"{SpritesFolder}{kind}/{gradient}");
                    for (int i = 0; i < sprites.Length; i++)
                        presets[i] = sprites[i];
                    byGradient[gradient] = presets;
                }
                unlockableSpriteDictionary[kind] = byGradient;
            }
        }
    }
}
