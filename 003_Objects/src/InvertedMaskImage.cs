/*
 * Picks the material this UI image renders with, so that it draws inverted against its masking
 * context. The getter starts from the image's own material when that uses the outlined-text
 * shader, and otherwise from the base Image choice. It then takes the first case that applies: a
 * cached instance with a matching shader, an enclosing RectMask2D, an enclosing
 * ReversibleMaskable, or the image's sprite. The result is cached in materialInstance, which
 * OnDestroy releases.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertedMaskImage : Image {
  public Material materialInstance;

  public override Material materialForRendering {
    get {
      Material result = material.shader.name == "UI/Unlit/UIOutlinedText" ? material : base.materialForRendering;

      MaskableGraphic graphic = GetComponent<MaskableGraphic>();
      RectMask2D rectMask = GetComponentInParent<RectMask2D>();

      // A cached material is reused only while its shader matches the starting shader; a change of
      // shader falls through and the material is rebuilt.
      if(materialInstance != null && materialInstance.shader == result.shader) {
        result = materialInstance;
      }
      else if(rectMask != null) {
        // The offset is this image's position minus the mask's, truncated to whole units. The
        // ReversibleMaskable case below subtracts the other way round.
        Vector2Int size = new Vector2Int((int)rectMask.rectTransform.rect.width, (int)rectMask.rectTransform.rect.height);
        Vector2Int centerDelta = new Vector2Int(
          (int)(rectTransform.position.x - rectMask.rectTransform.position.x),
          (int)(rectTransform.position.y - rectMask.rectTransform.position.y)
        );

        result = ShaderManager.GetRectMaskToInvertedRectMaskMaterial(result, graphic, centerDelta, size);
      }
      else {
        ReversibleMaskable maskComp = null;
        RectTransform parentMask = null;

        maskComp = GetComponentInParent<ReversibleMaskable>();
        if(maskComp != null) {
          parentMask = maskComp.rectTransform;
        }

        if(parentMask != null) {
          Vector2Int size = new Vector2Int((int)parentMask.rect.width, (int)parentMask.rect.height);
          Vector2Int centerDelta = new Vector2Int((int)(parentMask.position.x - rectTransform.position.x), (int)(parentMask.position.y - rectTransform.position.y));

          result = ShaderManager.GetInvertedRectMaskMaterial(result, graphic, centerDelta, size);
        }
        else {
          Sprite sprite = material.shader.name == "UI/Unlit/UIOutlinedText" ? null : this.sprite;
          if(sprite != null) {
            Vector2Int size = new Vector2Int((int)sprite.rect.width, (int)sprite.rect.height);
            // Each sprite dimension is multiplied by 320 over pixels-per-unit, truncated. At 100
            // pixels-per-unit the factor is 3, so a 64 by 32 sprite gives 192 by 96.
            size.Scale(new Vector2Int((int)(320f / sprite.pixelsPerUnit), (int)(320f / sprite.pixelsPerUnit)));
            Vector2Int centerDelta = new Vector2Int(-(int)(rectTransform.position.x - sprite.bounds.center.x), -(int)(rectTransform.position.y - sprite.bounds.center.y));
            result = ShaderManager.GetInvertedSpriteMaterial(sprite, result, centerDelta, size);
          }
        }

        // The exact runtime type of the found mask picks the custom shader variant; any other type
        // keeps the material as built.
        if(result != null && maskComp != null) {
          if(maskComp.GetType() == typeof(RectMask2D)) {
            result = ShaderManager.GetCustomMaterial(result, "ReverseMask2D");
          }
          else if(maskComp.GetType() == typeof(ReversibleRectMask2D)) {
            result = ShaderManager.GetCustomMaterial(result, "ReverseRectMask2D");
          }
        }
      }

      // The cache is replaced only when it is empty or its shader differs, so the getter returns
      // materialInstance and not necessarily result.
      if(materialInstance == null || materialInstance.shader != result.shader) {
        materialInstance = result;
      }

      return materialInstance;
    }
  }

  protected override void OnDestroy() {
    base.OnDestroy();

    // A material made for this image is destroyed with it; the image's own material, which other
    // graphics may share, is left.
    if(materialInstance != material) DestroyImmediate(materialInstance);
  }
}
