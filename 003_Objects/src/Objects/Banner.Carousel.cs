using System;
using System.IO;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// A main banner as the menu's carousel shows it: its place in the list, its picture, the slot it is
    /// shown in (-1 left, 0 middle, 1 right) and the button handler of that slot.
    /// </summary>
    public partial class Banner
    {
        /// <summary>The banner's place among the screen's main banners.</summary>
        public int index;

        [NonSerialized]
        private BannerButtonHandler handler;

        [NonSerialized]
        private int carouselIndex;

        /// <summary>The file name of the banner's default picture.</summary>
        public string fileName => bannerImage?.fileName;

        /// <summary>The banner's default picture.</summary>
        public SpriteDownload sprite => bannerImage?.sprite;

        public BannerButtonHandler GetHandler() => handler;

        public void SetHandler(BannerButtonHandler _handler) => handler = _handler;

        public int GetCarouselIndex() => carouselIndex;

        public void SetCarouselIndex(int _index) => carouselIndex = _index;

        /// <summary>
        /// Reads the banner's downloaded picture (its file name with the extension, in the game's data
        /// folder) again, so a newer download shows; addedID is that file's name.
        /// </summary>
        public static void RefreshImageFromCDN(Banner banner, string extension, out string addedID)
        {
            addedID = banner.fileName + extension;
            string path = Path.Combine(Application.persistentDataPath, addedID);
            if (banner.bannerImage == null || !File.Exists(path))
                return;
            banner.bannerImage.sprite ??= SpriteDownload.GetSpriteDownload(path);
            banner.bannerImage.sprite.image = banner.bannerImage.sprite.LoadTexture(File.ReadAllBytes(path), addedID);
        }
    }
}
