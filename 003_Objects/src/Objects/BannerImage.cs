/*
 * Image reference by file name, URL and hash, with a SpriteDownload slot for the loaded sprite.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class BannerImage
    {
        public string fileName;

        public string url;

        public string hash;

        public SpriteDownload sprite;
    }
}
