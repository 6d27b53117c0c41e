// Stand-in for the Unity engine: a sprite is a rectangle of a texture with a pivot; nothing is drawn.
namespace UnityEngine
{
    public enum SpritePackingMode { Tight, Rectangle }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect => rect;

        public float pixelsPerUnit { get; private set; } = 100f;

        // The pivot in pixels from the rectangle's bottom-left corner.
        public Vector2 pivot { get; private set; }

        public Vector4 border { get; private set; }

        // Nothing is packed into an atlas here.
        public bool packed => false;

        public bool isPacked => packed;

        public SpritePackingMode packingMode => SpritePackingMode.Rectangle;

        public Bounds bounds => new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
        }
    }
}
