using UnityEngine;

namespace Data
{
    public partial class Components
    {
        /// <summary>The sprites of the morph forms, from the resources.</summary>
        public class SpriteBank
        {
            public const string MorphSpritesPath = "Sprites/Morphs/";

            public static SpriteBank Instance { get; } = new SpriteBank();

            /// <summary>The form's sprite; silhouette picks its dark outline.</summary>
            public Sprite GetMorphSpriteFromEnum(EMorphType morphType, bool silhouette) =>
                Resources.Load<Sprite>(MorphSpritesPath + morphType + (silhouette ? "_silhouette" : string.Empty));
        }
    }
}
