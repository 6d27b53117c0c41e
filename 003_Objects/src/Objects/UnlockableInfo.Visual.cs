using UnityEngine;

namespace Objects
{
    /// <summary>The ids of what an unlockable puts on a goose, and its thumbnails.</summary>
    public partial class UnlockableInfo
    {
        public string eyeId;
        public string hatId;
        public string clothesId;
        public string bannerId;
        public Sprite gooseThumbnail;
        public Sprite gooseEyesThumbnail;
    }
}
