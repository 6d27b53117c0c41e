/*
 * Holds the serializable data for a goose's looks. Visual stores the ids the goose wears along
 * with its wing colour, face, facing, offset and thumbnails, and its Get methods each wrap one of
 * those ids in a new UnlockableInfo. Hat, Clothing, Eyes and Banner are catalogue entries that
 * pair an id with a sprite, and all but Banner also carry a type enum. No state is shared: every
 * getter builds a fresh object on each call.
 */
using System;
using UnityEngine;

namespace Objects
{
    /// <summary>A goose's cosmetics: how it looks (its visual) and the entries of each cosmetic kind.</summary>
    public static class PlayerCosmetics
    {
        /// <summary>
        /// How a goose looks: the ids it wears, its wing colour, face, facing and the offset of its
        /// cosmetics, with the unlockables each id makes.
        /// </summary>
        [Serializable]
        public class Visual
        {
            public string baseId;
            public string hatId;
            public string eyesId;
            public string clothesId;
            public string bannerId;
            public int wingColor;
            public int faceID;
            /// <summary>
            /// Defaults to true, so a Visual whose facing is never set faces right.
            /// </summary>
            public bool facingRight = true;
            public Vector2 cosmeticOffset;
            public Sprite gooseThumbnail;
            public Sprite gooseEyesThumbnail;

            /// <summary>The goose's base: its eyes and thumbnail.</summary>
            public UnlockableInfo GetUnlockable() => new UnlockableInfo { id = baseId, eyeId = eyesId, gooseThumbnail = gooseThumbnail };

            /// <summary>
            /// Copies the id into both id and the slot's own field; a null hatId yields an info
            /// with null ids rather than no info.
            /// </summary>
            public UnlockableInfo GetHatUnlockable() => new UnlockableInfo { id = hatId, hatId = hatId };

            /// <summary>
            /// Unlike GetUnlockable, this carries the eyes thumbnail instead of the goose
            /// thumbnail.
            /// </summary>
            public UnlockableInfo GetEyesUnlockable() => new UnlockableInfo { id = eyesId, eyeId = eyesId, gooseEyesThumbnail = gooseEyesThumbnail };

            public UnlockableInfo GetClothesUnlockable() => new UnlockableInfo { id = clothesId, clothesId = clothesId };

            public UnlockableInfo GetBannerUnlockable() => new UnlockableInfo { id = bannerId, bannerId = bannerId };
        }

        [Serializable]
        public class Hat
        {
            public enum HatType
            {
                NormalHat,
                Halo,
                Antenna,
                SantaHat,
                ReindeerAntlers
            }

            public string id;
            public Sprite sprite;
            public HatType hatType;
        }

        [Serializable]
        public class Clothing
        {
            public enum ClothesType
            {
                Shirt_UnderHat,
                Shirt_OverHat
            }

            public string id;
            public Sprite sprite;
            public ClothesType clothesType;
        }

        [Serializable]
        public class Eyes
        {
            public enum EyesType
            {
                RegularFace,
                Mask,
                SleepingBand,
                NoSillyContraptions
            }

            public string id;
            public Sprite sprite;
            public EyesType eyesType;
        }

        [Serializable]
        public class Banner
        {
            public string id;
            public Sprite sprite;
        }
    }
}
