using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D.Animation;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class BodyPartHandler
    {
        /// <summary>
        /// Binds the skins after the first to the first skin's bones, so they follow its skeleton;
        /// when the first has no root bone, the root object's is taken.
        /// </summary>
        public void ReplaceSpriteBones(List<SpriteSkin> skins, GameObject root)
        {
            if (skins == null || skins.Count == 0 || skins[0] == null)
                return;
            SpriteSkin source = skins[0];
            Transform rootBone = source.rootBone != null ? source.rootBone : root != null ? root.transform : null;
            for (int i = 1; i < skins.Count; i++)
            {
                if (skins[i] == null)
                    continue;
                skins[i].SetRootBone(rootBone);
                skins[i].SetBoneTransforms(source.boneTransforms);
            }
        }
    }
}
