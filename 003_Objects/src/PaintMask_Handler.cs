/*
 * Keeps a paintable mask as an array of pixels mirrored into a texture. Paint takes points in the
 * mask rect's local space and, depending on paintMethod, stamps one pen mark or a chain of marks
 * from the stroke's previous point; each mark is scaled to texture pixels and written through
 * TryChangePixel, which sets alpha to 255, or to 0 when painting is inverse. Changed pixels are
 * uploaded in one step and OnPaint subscribers are notified. GetProgression samples the pixels to
 * measure coverage and GetRealProgression discounts coverage present from the start.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PaintMask_Handler : MonoBehaviour
{
    /// <summary>
    /// Circle uses penRadius on both axes; Rect uses penWidth and penHeight.
    /// </summary>
    public enum PenShape
    {
        Circle,
        Rect
    }

    /// <summary>
    /// DotByDot paints one pen mark per Paint call; LineByLine also fills the gap from the previous
    /// call's point until a null position ends the stroke.
    /// </summary>
    public enum PaintMethod
    {
        DotByDot,
        LineByLine
    }

    [SerializeField] private PaintMethod paintMethod = PaintMethod.DotByDot;

    [SerializeField] bool initMaskAccordingToVisual = false;
    [Range(0, 1)]
    [SerializeField] float maskAccordingVisualAlphaCutoff = 0.50f;

    [NonSerialized] private bool isInit = false;
    /// <summary>
    /// Mask texture size in pixels; maskedPixels is laid out row by row over it.
    /// </summary>
    [NonSerialized] private int width, height;
    [NonSerialized] private RawImage maskImage;
    [NonSerialized] private Image maskedImage;
    [NonSerialized] private Texture2D maskTexture;
    [NonSerialized] private RectTransform maskRectTransform;
    /// <summary>
    /// Copy of the mask edited pixel by pixel and uploaded to maskTexture only after a Paint call
    /// changed it.
    /// </summary>
    [NonSerialized] private Color32[] maskedPixels;
    [NonSerialized] private float maskPercentAccuracy;
    [NonSerialized] private float penRadius, penWidth, penHeight;
    /// <summary>
    /// When set, painting clears alpha to 0 instead of setting it to 255, and progress counts
    /// cleared pixels.
    /// </summary>
    [NonSerialized] private bool isInversePainting = false;
    [NonSerialized] private float delayBetweenPainting = 0f;

    /// <summary>
    /// Previous point of the current LineByLine stroke; null starts a new stroke.
    /// </summary>
    [NonSerialized] private Vector2? lastPaintPos = null;
    [NonSerialized] private float lastPaintTime = 0f;
    [NonSerialized] private PenShape penShape = PenShape.Circle;

    /// <summary>
    /// Progress already present before any painting, removed again by GetRealProgression.
    /// </summary>
    [NonSerialized] private float initialProgressionWithVisual = 0f;

    public IEnumerator Init(
        RawImage _maskImage,
        Image _maskedImage,
        RectTransform _maskRectTransform,
        PenShape _penShape,
        float[] _penSizes,
        float _maskPercentAccuracy = 80f,
        bool _inversePainting = false,
        float _delayBetweenPainting = -1f) { yield break; }

    /// <summary>The mask's pixels, each of the colour, put on the texture.</summary>
    private Color32[] SetupMaskPixels(Color _pixelsColor, Texture2D _maskTexture)
    {
        Color32[] _pixels = new Color32[_maskTexture.width * _maskTexture.height];
        Color32 _color = _pixelsColor;
        for (int i = 0; i < _pixels.Length; i++) _pixels[i] = _color;
        _maskTexture.SetPixels32(_pixels);
        // Apply uploads the pixels; without it the texture keeps showing its old content.
        _maskTexture.Apply();
        return _pixels;
    }

    private Color32[] SetupMaskPixelsWithAVisual(Color _intersectColor, Color _notIntersectColor, RectTransform _visualRect, Image _visualImage, Texture2D _maskTexture) { return null; }

    /// <summary>
    /// Clears the RawImage's reference first, and only when it holds this texture, so it does not
    /// keep a destroyed one. Afterwards Paint returns false and GetProgression returns 0 until
    /// isInit is true again.
    /// </summary>
    private void UnloadHandler()
    {
        if (maskTexture != null)
        {
            if (maskImage != null && maskImage.texture == maskTexture) maskImage.texture = null;
            Destroy(maskTexture);
        }
        maskTexture = null;
        maskedPixels = null;
        lastPaintPos = null;
        isInit = false;
    }

    public void OnDisable() { UnloadHandler(); }
    public void OnDestroy() { UnloadHandler(); }

    /// <summary>
    /// Returns whether any mask pixel changed.
    /// </summary>
    public bool Paint(in Vector2? _paintLocalPos)
    {
        if (!isInit) return false;
        if (paintMethod == PaintMethod.DotByDot && _paintLocalPos == null) return false;
        // Painting is spaced by the delay (none when it is zero or less).
        if (_paintLocalPos != null && delayBetweenPainting > 0f && Time.time - lastPaintTime < delayBetweenPainting) return false;

        bool _changed = paintMethod == PaintMethod.DotByDot
            ? Internal_PaintDotByDot(_paintLocalPos.Value)
            : Internal_PaintLineByLine(_paintLocalPos);
        // A null position in LineByLine only ends the stroke: no timestamp, no upload, no event.
        if (_paintLocalPos == null) return _changed;

        // The timestamp moves even when nothing changed, so the delay counts from the last
        // attempt.
        lastPaintTime = Time.time;
        if (_changed)
        {
            maskTexture.SetPixels32(maskedPixels);
            maskTexture.Apply();
            onPaint?.Invoke();
        }
        return _changed;
    }

    public void StopPaint() { lastPaintPos = null; }

    /// <summary>Paints the pen's shape around the point (in the mask rect's local space).</summary>
    private bool Internal_PaintDotByDot(Vector2 _paintLocalPos)
    {
        // Converts the point and pen size into texture pixels. Example: a rect 200 wide with xMin
        // -100 over a 100-pixel texture gives a scale of 0.5, so local x 0 becomes pixel 50 and
        // penRadius 20 a half-width of 10.
        Rect _rect = maskRectTransform.rect;
        float _scaleX = width / Mathf.Max(1f, _rect.width), _scaleY = height / Mathf.Max(1f, _rect.height);
        float _centerX = (_paintLocalPos.x - _rect.xMin) * _scaleX, _centerY = (_paintLocalPos.y - _rect.yMin) * _scaleY;
        float _halfWidth = (penShape == PenShape.Circle ? penRadius : penWidth / 2f) * _scaleX;
        float _halfHeight = (penShape == PenShape.Circle ? penRadius : penHeight / 2f) * _scaleY;

        bool _changed = false;
        // The pen's bounding box clamped to the texture, pixels 40 to 60 in that example.
        int _minX = Mathf.Max(0, Mathf.FloorToInt(_centerX - _halfWidth)), _maxX = Mathf.Min(width - 1, Mathf.CeilToInt(_centerX + _halfWidth));
        int _minY = Mathf.Max(0, Mathf.FloorToInt(_centerY - _halfHeight)), _maxY = Mathf.Min(height - 1, Mathf.CeilToInt(_centerY + _halfHeight));
        for (int y = _minY; y <= _maxY; y++)
        {
            for (int x = _minX; x <= _maxX; x++)
            {
                if (penShape == PenShape.Circle)
                {
                    // Pixel centres (+0.5) are measured in units of the half-size, so the circle
                    // becomes an ellipse when the two scales differ; the 0.0001 floor keeps a
                    // zero-size pen from dividing by zero.
                    float _dx = (x + 0.5f - _centerX) / Mathf.Max(0.0001f, _halfWidth), _dy = (y + 0.5f - _centerY) / Mathf.Max(0.0001f, _halfHeight);
                    if (_dx * _dx + _dy * _dy > 1f) continue;
                }
                else if (Mathf.Abs(x + 0.5f - _centerX) > _halfWidth || Mathf.Abs(y + 0.5f - _centerY) > _halfHeight)
                    continue;
                _changed |= TryChangePixel(x, y, ref maskedPixels);
            }
        }
        return _changed;
    }

    /// <summary>Paints the pen along the line from the stroke's last point to this one; null ends the stroke.</summary>
    private bool Internal_PaintLineByLine(Vector2? _paintLocalEndPos)
    {
        if (_paintLocalEndPos == null)
        {
            lastPaintPos = null;
            return false;
        }

        Vector2 _end = _paintLocalEndPos.Value;
        // The stroke's first point has no predecessor, so it paints a dot at itself only.
        Vector2 _start = lastPaintPos ?? _end;
        lastPaintPos = _end;
        // Dots half a pen apart cover the line.
        float _step = Mathf.Max(1f, (penShape == PenShape.Circle ? penRadius : Mathf.Min(penWidth, penHeight) / 2f) / 2f);
        // Example: penRadius 10 gives a step of 5 local units; a 23-unit move gives 5 steps and 6
        // dots at fractions 0, 0.2 up to 1.
        int _steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(_start, _end) / _step));
        bool _changed = false;
        for (int i = 0; i <= _steps; i++)
            _changed |= Internal_PaintDotByDot(Vector2.Lerp(_start, _end, i / (float)_steps));
        return _changed;
    }

    /// <summary>Paints the pixel (erases it when painting is inverse); false when it is out of the mask or already so.</summary>
    private bool TryChangePixel(in int _xPos, in int _yPos, ref Color32[] _pixels)
    {
        if (_xPos < 0 || _yPos < 0 || _xPos >= width || _yPos >= height) return false;
        // Row by row: pixel (3, 2) on a 100-wide mask is index 203.
        int _index = _yPos * width + _xPos;
        byte _alpha = isInversePainting ? (byte)0 : (byte)255;
        // A pixel already at the target alpha counts as unchanged, so going over painted areas
        // again causes no upload.
        if (_pixels[_index].a == _alpha) return false;
        _pixels[_index] = new Color32(255, 255, 255, _alpha);
        return true;
    }

    public bool IsInit() { return isInit; }

    /// <summary>
    /// How much of the mask is painted (erased, when painting is inverse), from 0 to 1, counted over the share of
    /// its pixels that the accuracy (percent) samples.
    /// </summary>
    public float GetProgression()
    {
        if (!isInit || maskedPixels == null || maskedPixels.Length == 0) return 0f;
        // Sampling stride: accuracy 80 rounds 1.25 to 1 (every pixel), 30 gives every third pixel,
        // and the clamp stops at every 100th.
        int _every = Mathf.Max(1, Mathf.RoundToInt(100f / Mathf.Clamp(maskPercentAccuracy, 1f, 100f)));
        byte _alpha = isInversePainting ? (byte)0 : (byte)255;
        int _sampled = 0, _painted = 0;
        for (int i = 0; i < maskedPixels.Length; i += _every)
        {
            _sampled++;
            if (maskedPixels[i].a == _alpha) _painted++;
        }
        return _painted / (float)_sampled;
    }

    public float GetRealProgression(float? _preComputedProgression = null)
    {
        // A value from GetProgression can be passed in to spare a second scan.
        float _progression = _preComputedProgression ?? GetProgression();
        // What the visual had painted from the start doesn't count.
        if (initialProgressionWithVisual >= 1f) return 1f;
        // Rescales the remainder to 0..1: starting at 0.2 with 0.6 now gives (0.6 - 0.2) / 0.8 =
        // 0.5.
        return Mathf.Clamp01((_progression - initialProgressionWithVisual) / (1f - initialProgressionWithVisual));
    }

    /// <summary>
    /// Raised by Paint only after a non-null position changed pixels and they were uploaded.
    /// </summary>
    private Action onPaint;

    public event Action OnPaint
    {
        add { onPaint += value; }
        remove { onPaint -= value; }
    }

    public PaintMethod GetPaintMethod()
    {
        return paintMethod;
    }
}
