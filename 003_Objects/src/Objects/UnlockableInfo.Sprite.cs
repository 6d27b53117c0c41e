using UnityEngine;

namespace Objects
{
    public partial class UnlockableInfo
    {
        /// <summary>The unlockable's picture, for a slot of the type (every slot shows the same one).</summary>
        public Sprite GetUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type) => sprite;
    }
}
