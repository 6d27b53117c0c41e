// Stand-in for the Unity engine's 2D packages: a sprite atlas holds sprites by name, and a sprite skin binds a sprite
// to bones; nothing is packed, deformed or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public List<Sprite> sprites { get; } = new List<Sprite>();

        // A copy of the packed sprite of that name, as the engine hands out.
        public Sprite GetSprite(string name)
        {
            Sprite s = sprites.FirstOrDefault(x => x != null && x.name == name);
            if (s == null) return null;
            Sprite copy = Sprite.Create(s.texture, s.rect, new Vector2(s.pivot.x / s.rect.width, s.pivot.y / s.rect.height), s.pixelsPerUnit);
            copy.name = s.name;
            return copy;
        }
    }
}

namespace UnityEngine.U2D.Animation
{
    public class SpriteSkin : Behaviour
    {
        public Transform rootBone { get; private set; }
        public Transform[] boneTransforms { get; private set; } = new Transform[0];

        public void SetRootBone(Transform root) { rootBone = root; }
        public void SetBoneTransforms(Transform[] bones) { boneTransforms = bones ?? new Transform[0]; }
    }
}
