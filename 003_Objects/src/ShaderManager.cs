using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes the UI's mask materials: copies of a material set up to draw inside out of a mask (a rect or a sprite),
/// and materials with one of the shader's variants turned on.
/// </summary>
public static partial class ShaderManager
{
    public const string InvertedMaskShader = "UI/InvertedMask";

    /// <summary>An inverted mask copy of the material for the graphic: the rect mask's size, and its offset from the graphic.</summary>
    public static Material GetRectMaskToInvertedRectMaskMaterial(Material source, MaskableGraphic graphic, Vector2Int centerDelta, Vector2Int size) =>
        Inverted(source, centerDelta, size, null);

    /// <summary>An inverted mask copy of the material, for a reversible mask of the size and offset.</summary>
    public static Material GetInvertedRectMaskMaterial(Material source, MaskableGraphic graphic, Vector2Int centerDelta, Vector2Int size) =>
        Inverted(source, centerDelta, size, null);

    /// <summary>An inverted mask copy of the material, masked by the sprite's texture.</summary>
    public static Material GetInvertedSpriteMaterial(Sprite sprite, Material source, Vector2Int centerDelta, Vector2Int size) =>
        Inverted(source, centerDelta, size, sprite.texture);

    /// <summary>A copy of the material with the shader's variant of the name turned on.</summary>
    public static Material GetCustomMaterial(Material source, string variant)
    {
        var material = new Material(source);
        material.EnableKeyword(variant);
        return material;
    }

    private static Material Inverted(Material source, Vector2Int centerDelta, Vector2Int size, Texture maskTexture)
    {
        Shader shader = Shader.Find(InvertedMaskShader);
        var material = shader != null ? new Material(shader) : new Material(source);
        material.SetVector("_MaskSize", new Vector4(size.x, size.y, 0, 0));
        material.SetVector("_MaskOffset", new Vector4(centerDelta.x, centerDelta.y, 0, 0));
        if (maskTexture != null)
            material.SetTexture("_MaskTex", maskTexture);
        return material;
    }
}
