// Stand-in for TextMeshPro: TMP_Text and its two kinds, TextMeshProUGUI (on a canvas) and TextMeshPro
// (in the world). Nothing is drawn: the text is laid out on a plain grid (each character half the
// font size wide, each line the font size high, wrapped at the rectangle's width) so that textInfo,
// the bounds and the preferred sizes answer from the text itself.
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512 }
    public enum HorizontalAlignmentOptions { Left = 1, Center = 2, Right = 4, Justified = 8, Flush = 16, Geometry = 32 }
    public enum VerticalAlignmentOptions { Top = 256, Middle = 512, Bottom = 1024, Baseline = 2048, Geometry = 4096, Capline = 8192 }
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028
    }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public struct TMP_Vertex { public Vector3 position; }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public bool isVisible;
        public float origin;
        public Vector3 bottomLeft, topRight;
        public TMP_Vertex vertex_BL, vertex_TL, vertex_TR, vertex_BR;
    }

    public struct Extents
    {
        public Vector2 min, max;
        public Extents(Vector2 min, Vector2 max) { this.min = min; this.max = max; }
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float width;
        public Extents lineExtents;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[8];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[2];
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }

    public abstract class TMP_Text : MaskableGraphic, ILayoutElement
    {
        /// <summary>
        /// Anything between &lt; and &gt; counts as a tag and is dropped here, whether or not
        /// richText names it; TextMeshPro drops only the tags it knows and shows the rest as
        /// written.
        /// </summary>
        private static readonly Regex s_Tag = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = string.Empty;
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        private static Material s_DefaultMaterial;
        private Material m_sharedMaterial, m_fontMaterial;
        private TMP_TextInfo m_textInfo;
        private bool m_layoutDirty = true;
        private float m_lineSpacing;
        private bool m_wordWrapping = true;

        public virtual string text
        {
            get => m_text;
            set { if (m_text == value) return; m_text = value ?? string.Empty; m_layoutDirty = true; }
        }

        public void SetText(string sourceText) { text = sourceText; }

        public TMP_FontAsset font { get => m_fontAsset; set { m_fontAsset = value; m_sharedMaterial = null; m_fontMaterial = null; } }
        public float fontSize { get => m_fontSize; set { m_fontSize = value; m_layoutDirty = true; } }
        /// <summary>Extra space between letters, in hundredths of an em (kept; the grid layout ignores it).</summary>
        public float characterSpacing { get; set; }
        public FontStyles fontStyle { get; set; }
        public bool richText { get; set; } = true;
        /// <summary>
        /// Auto sizing is stored but never applied here; TextMeshPro would change the font size to
        /// fit the rectangle.
        /// </summary>
        public bool enableAutoSizing { get; set; }
        public float lineSpacing { get => m_lineSpacing; set { m_lineSpacing = value; m_layoutDirty = true; } }
        public bool enableWordWrapping { get => m_wordWrapping; set { m_wordWrapping = value; m_layoutDirty = true; } }
        /// <summary>
        /// The overflow mode is stored but never applied: text past the rectangle is still laid out
        /// and counted as visible, where TextMeshPro would clip it, cut it or end it with an
        /// ellipsis.
        /// </summary>
        public TextOverflowModes overflowMode { get; set; }
        public HorizontalAlignmentOptions horizontalAlignment { get; set; } = HorizontalAlignmentOptions.Left;
        public VerticalAlignmentOptions verticalAlignment { get; set; } = VerticalAlignmentOptions.Top;
        public TextAlignmentOptions alignment
        {
            get => (TextAlignmentOptions)((int)horizontalAlignment | (int)verticalAlignment);
            set { horizontalAlignment = (HorizontalAlignmentOptions)((int)value & 0xFF); verticalAlignment = (VerticalAlignmentOptions)((int)value & 0xFF00); }
        }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleWords { get; set; } = 99999;
        public Color32 faceColor { get; set; } = new Color32(255, 255, 255, 255);
        public Color32 outlineColor { get; set; } = new Color32(0, 0, 0, 255);
        public float outlineWidth { get; set; }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }

        // The material the text shares with its font; with no font asset, TextMeshPro's distance-field one.
        public Material fontSharedMaterial
        {
            get => m_sharedMaterial != null ? m_sharedMaterial : m_fontAsset != null && m_fontAsset.material != null ? m_fontAsset.material : s_DefaultMaterial ??= new Material(Shader.Find("TextMeshPro/Distance Field"));
            set { m_sharedMaterial = value; m_fontMaterial = null; }
        }

        // This text's own copy of the font's material, made on first use.
        public Material fontMaterial
        {
            get
            {
                if (m_fontMaterial == null) m_fontMaterial = new Material(fontSharedMaterial);
                return m_fontMaterial;
            }
            set { m_fontMaterial = value; m_sharedMaterial = value; }
        }

        public TMP_TextInfo textInfo
        {
            // The layout is redone here whenever it is out of date; TextMeshPro fills textInfo
            // only when the mesh is built, on render or through ForceMeshUpdate.
            get { if (m_layoutDirty) ForceMeshUpdate(); return m_textInfo; }
        }

        /// <summary>
        /// Both arguments are ignored, and the layout runs even on an inactive object; TextMeshPro
        /// skips an inactive one unless ignoreActiveState is true.
        /// </summary>
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            m_textInfo ??= new TMP_TextInfo(this);
            Layout(m_textInfo, WrapWidth);
            m_layoutDirty = false;
        }

        private Rect Area => rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f);
        private float WrapWidth => m_wordWrapping && Area.width > 0f ? Area.width : float.PositiveInfinity;
        private float CharWidth => m_fontSize * 0.5f;
        private float LineHeight => m_fontSize * (1f + m_lineSpacing / 100f);

        // The displayed characters with the rich-text tags taken out.
        private string Parsed => richText ? s_Tag.Replace(m_text ?? string.Empty, string.Empty) : m_text ?? string.Empty;

        private void Layout(TMP_TextInfo info, float wrapWidth)
        {
            string chars = Parsed;
            Rect rect = Area;
            info.characterCount = chars.Length;
            if (info.characterInfo.Length < chars.Length) info.characterInfo = new TMP_CharacterInfo[Math.Max(chars.Length, info.characterInfo.Length * 2)];
            int line = 0, lineStart = 0;
            float x = 0f;
            int word = 0;
            bool inWord = false;
            for (int i = 0; i < chars.Length; i++)
            {
                char c = chars[i];
                // A line breaks before the first character that would cross the width, even inside
                // a word; TextMeshPro breaks at the last space before it when there is one.
                if (c != '\n' && x > 0f && x + CharWidth > wrapWidth + 0.001f) { CloseLine(info, line++, lineStart, i - 1, x, rect); lineStart = i; x = 0f; }
                bool white = char.IsWhiteSpace(c);
                if (!white && !inWord) word++;
                inWord = !white;
                float top = rect.yMax - line * LineHeight, bottom = top - m_fontSize;
                float advance = c == '\n' ? 0f : CharWidth;
                ref TMP_CharacterInfo ci = ref info.characterInfo[i];
                ci.character = c;
                ci.index = i;
                ci.isVisible = !white && i < maxVisibleCharacters && word <= maxVisibleWords;
                ci.origin = rect.xMin + x;
                ci.bottomLeft = new Vector3(ci.origin, bottom, 0f);
                ci.topRight = new Vector3(ci.origin + advance, top, 0f);
                ci.vertex_BL.position = ci.bottomLeft;
                ci.vertex_TL.position = new Vector3(ci.origin, top, 0f);
                ci.vertex_TR.position = ci.topRight;
                ci.vertex_BR.position = new Vector3(ci.origin + advance, bottom, 0f);
                x += advance;
                if (c == '\n') { CloseLine(info, line++, lineStart, i, x, rect); lineStart = i + 1; x = 0f; }
            }
            CloseLine(info, line, lineStart, chars.Length - 1, x, rect);
            info.lineCount = chars.Length == 0 ? 0 : line + 1;
            AlignLines(info, rect);
        }

        private void CloseLine(TMP_TextInfo info, int line, int first, int last, float width, Rect rect)
        {
            if (info.lineInfo.Length <= line) Array.Resize(ref info.lineInfo, info.lineInfo.Length * 2 + line);
            float top = rect.yMax - line * LineHeight;
            info.lineInfo[line] = new TMP_LineInfo
            {
                firstCharacterIndex = first, lastCharacterIndex = last, characterCount = last - first + 1, width = width,
                lineExtents = new Extents(new Vector2(rect.xMin, top - m_fontSize), new Vector2(rect.xMin + width, top)),
            };
        }

        // Moves each line across for the horizontal alignment and the block down for the vertical one.
        private void AlignLines(TMP_TextInfo info, Rect rect)
        {
            float blockHeight = info.lineCount * LineHeight;
            float dy = verticalAlignment == VerticalAlignmentOptions.Middle ? -(rect.height - blockHeight) / 2f
                : verticalAlignment == VerticalAlignmentOptions.Bottom ? -(rect.height - blockHeight) : 0f;
            for (int l = 0; l < info.lineCount; l++)
            {
                ref TMP_LineInfo li = ref info.lineInfo[l];
                float dx = horizontalAlignment == HorizontalAlignmentOptions.Center ? (rect.width - li.width) / 2f
                    : horizontalAlignment == HorizontalAlignmentOptions.Right ? rect.width - li.width : 0f;
                var shift = new Vector3(dx, dy, 0f);
                li.lineExtents = new Extents(li.lineExtents.min + (Vector2)shift, li.lineExtents.max + (Vector2)shift);
                for (int i = li.firstCharacterIndex; i <= li.lastCharacterIndex && i < info.characterCount; i++)
                {
                    ref TMP_CharacterInfo ci = ref info.characterInfo[i];
                    ci.origin += dx;
                    ci.bottomLeft += shift; ci.topRight += shift;
                    ci.vertex_BL.position += shift; ci.vertex_TL.position += shift; ci.vertex_TR.position += shift; ci.vertex_BR.position += shift;
                }
            }
        }

        // The box around the visible characters, in the text's own space.
        public Bounds textBounds
        {
            get
            {
                TMP_TextInfo info = textInfo;
                bool any = false;
                Vector3 min = Vector3.zero, max = Vector3.zero;
                for (int i = 0; i < info.characterCount; i++)
                {
                    TMP_CharacterInfo ci = info.characterInfo[i];
                    if (!ci.isVisible) continue;
                    min = any ? Vector3.Min(min, ci.bottomLeft) : ci.bottomLeft;
                    max = any ? Vector3.Max(max, ci.topRight) : ci.topRight;
                    any = true;
                }
                var b = new Bounds();
                if (any) b.SetMinMax(min, max);
                return b;
            }
        }

        /// <summary>
        /// Here this is the same box as textBounds; TextMeshPro takes bounds from the built mesh
        /// instead.
        /// </summary>
        public Bounds bounds => textBounds;

        public Vector2 GetRenderedValues() { Bounds b = textBounds; return new Vector2(b.size.x, b.size.y); }

        // The size the text takes: its widest line unwrapped, and its height wrapped at the rectangle's width.
        public float preferredWidth
        {
            get
            {
                var info = new TMP_TextInfo(this);
                Layout(info, float.PositiveInfinity);
                float width = 0f;
                for (int l = 0; l < info.lineCount; l++) width = Mathf.Max(width, info.lineInfo[l].width);
                return width;
            }
        }

        public float preferredHeight
        {
            get
            {
                var info = new TMP_TextInfo(this);
                Layout(info, WrapWidth);
                return info.lineCount == 0 ? 0f : (info.lineCount - 1) * LineHeight + m_fontSize;
            }
        }

        public float minWidth => 0f;
        public float minHeight => 0f;
    }

    public class TextMeshProUGUI : TMP_Text { }

    [RequireComponent(typeof(RectTransform))]
    public class TextMeshPro : TMP_Text
    {
        public Renderer renderer => GetComponent<Renderer>();
    }

    public abstract class TMP_Asset : ScriptableObject
    {
        public Material material;
    }

    public class TMP_FontAsset : TMP_Asset { }
}
