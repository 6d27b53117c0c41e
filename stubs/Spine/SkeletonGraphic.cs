// Stand-in for the Spine runtime for Unity (spine-unity): a UI skeleton with its skins as plain state (nothing is drawn).
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        /// <summary>The skin shown, by name; null before one is set.</summary>
        public string SkinName { get; private set; }

        public void SetSkin(string skinName) => SkinName = skinName;
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public Skeleton Skeleton { get; private set; }

        public bool IsValid => Skeleton != null;

        /// <summary>Builds the skeleton; with overwrite a built one is replaced.</summary>
        public void Initialize(bool overwrite)
        {
            if (Skeleton == null || overwrite)
                Skeleton = new Skeleton();
        }
    }
}
