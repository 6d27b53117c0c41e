using UnityEngine;

namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The unlockable's picture.</summary>
        public Sprite Sprite => sprite;
    }
}
