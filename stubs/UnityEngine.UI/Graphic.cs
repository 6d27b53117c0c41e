// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage and Text.
// Nothing is drawn: each keeps what the game sets (colour, sprite, fill, text...) and reports it back.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        private RectTransform m_RectTransform;
        private CanvasRenderer m_CanvasRenderer;
        private Coroutine m_Fade;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public static Material defaultGraphicMaterial => s_DefaultUI ??= new Material(Shader.Find("UI/Default"));
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        public virtual Material materialForRendering => material;
        /// <summary>
        /// Unity's Graphic returns a built-in white texture here, so where the material has no main
        /// texture this gives null instead of white.
        /// </summary>
        public virtual Texture mainTexture => material != null ? material.mainTexture : null;
        public RectTransform rectTransform => m_RectTransform ??= GetComponent<RectTransform>();
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (m_CanvasRenderer == null)
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (m_CanvasRenderer == null) m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual void SetNativeSize() { }

        // Marks the graphic's material to be rebuilt before it is next drawn.
        protected bool m_MaterialDirty;
        public virtual void SetMaterialDirty() { m_MaterialDirty = true; }

        // Fades the renderer's alpha to alpha over duration seconds.
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (m_Fade != null) StopCoroutine(m_Fade);
            m_Fade = null;
            if (duration <= 0f || !isActiveAndEnabled) { canvasRenderer.SetAlpha(alpha); return; }
            m_Fade = StartCoroutine(Fade(canvasRenderer.GetAlpha(), alpha, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float elapsed = 0f; elapsed < duration; )
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            m_Fade = null;
        }

        // Whether a pointer at sp (screen space, seen from eventCamera) lands on this graphic. One added to an object
        // with a plain Transform (Unity would have given it a RectTransform) has no rectangle for a pointer to land in.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            // Only the rectangle and canvas groups are tested, whereas Unity also asks each
            // ICanvasRaycastFilter up the hierarchy, so a Mask or an Image's alpha hit threshold
            // never blocks a hit in this stub.
            if (!isActiveAndEnabled || rectTransform == null || !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera)) return false;
            return CanvasGroup.Allows(transform, true);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        [SerializeField] private Sprite m_Sprite;
        private Sprite m_OverrideSprite;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1f;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public bool useSpriteMesh { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public float pixelsPerUnitMultiplier { get => m_PixelsPerUnitMultiplier; set => m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }

        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = overrideSprite != null ? overrideSprite.pixelsPerUnit : 100f;
                Canvas c = canvas;
                float referencePixelsPerUnit = c != null ? c.referencePixelsPerUnit : 100f;
                // The multiplier is folded in here, whereas Unity's pixelsPerUnit leaves it out
                // and multipliedPixelsPerUnit includes it, so preferred and native sizes differ
                // from Unity's whenever the multiplier is not 1.
                return spritePixelsPerUnit / referencePixelsPerUnit * m_PixelsPerUnitMultiplier;
            }
        }

        public float preferredWidth => overrideSprite == null ? 0f : overrideSprite.rect.width / pixelsPerUnit;
        public float preferredHeight => overrideSprite == null ? 0f : overrideSprite.rect.height / pixelsPerUnit;

        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : base.mainTexture;

        // The sprite's own size in canvas units.
        public override void SetNativeSize()
        {
            if (overrideSprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public override Texture mainTexture => texture != null ? texture : base.mainTexture;
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
    }
}
