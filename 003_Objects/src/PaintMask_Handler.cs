using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class PaintMask_Handler : MonoBehaviour
{
    public enum PenShape
    {
        Circle,
        Rect
    }

    public enum PaintMethod
    {
        DotByDot,
        LineByLine
    }

    [SerializeField] private PaintMethod paintMethod = PaintMethod.DotByDot;

    /// <summary>
    /// When set, the mask starts from the visual's alpha, using the cutoff below to decide which
    /// pixels count.
    /// </summary>
    [SerializeField] bool initMaskAccordingToVisual = false;
    [Range(0, 1)]
    [SerializeField] float maskAccordingVisualAlphaCutoff = 0.50f;

    [NonSerialized] private bool isInit = false;
    [NonSerialized] private int width, height;
    [NonSerialized] private RawImage maskImage;
    [NonSerialized] private Image maskedImage;
    [NonSerialized] private Texture2D maskTexture;
    [NonSerialized] private RectTransform maskRectTransform;
    [NonSerialized] private Color32[] maskedPixels;
    [NonSerialized] private float maskPercentAccuracy;
    [NonSerialized] private float penRadius, penWidth, penHeight;
    [NonSerialized] private bool isInversePainting = false;
    [NonSerialized] private float delayBetweenPainting = 0f;

    /// <summary>
    /// Null means no stroke is in progress; LineByLine uses the previous point to join strokes.
    /// </summary>
    [NonSerialized] private Vector2? lastPaintPos = null;
    [NonSerialized] private float lastPaintTime = 0f;
    [NonSerialized] private PenShape penShape = PenShape.Circle;

    [NonSerialized] private float initialProgressionWithVisual = 0f;

    /// <summary>
    /// Coroutine so setup can wait before painting starts; callers should wait for IsInit before
    /// calling Paint.
    /// </summary>
    public IEnumerator Init(
        RawImage _maskImage,
        Image _maskedImage,
        RectTransform _maskRectTransform,
        PenShape _penShape,
        float[] _penSizes,
        float _maskPercentAccuracy = 80f,
        bool _inversePainting = false,
        float _delayBetweenPainting = -1f) { yield break; }

    private Color32[] SetupMaskPixels(Color _pixelsColor, Texture2D _maskTexture) { return null; }

    private Color32[] SetupMaskPixelsWithAVisual(Color _intersectColor, Color _notIntersectColor, RectTransform _visualRect, Image _visualImage, Texture2D _maskTexture) { return null; }

    private void UnloadHandler() {}

    /// <summary>
    /// Both disable and destroy release the handler so textures are freed on either path.
    /// </summary>
    public void OnDisable() { UnloadHandler(); }
    public void OnDestroy() { UnloadHandler(); }

    /// <summary>
    /// Null position passes through to the line method, which can then end the current stroke.
    /// </summary>
    public bool Paint(in Vector2? _paintLocalPos) { return false; }

    /// <summary>
    /// Clearing the last point makes the next stroke start fresh instead of drawing a line from the
    /// old point.
    /// </summary>
    public void StopPaint() { lastPaintPos = null; }

    private bool Internal_PaintDotByDot(Vector2 _paintLocalPos) { return false; }

    private bool Internal_PaintLineByLine(Vector2? _paintLocalEndPos) { return false; }

    private bool TryChangePixel(in int _xPos, in int _yPos, ref Color32[] _pixels) { return false; }

    public bool IsInit() { return isInit; }

    public float GetProgression() { return 0; }

    /// <summary>
    /// Accepts an already computed progression to avoid a second scan of the pixels.
    /// </summary>
    public float GetRealProgression(float? _preComputedProgression = null) { return 0; }

    private Action onPaint;

    /// <summary>
    /// Explicit accessors expose add and remove only, so outside code cannot invoke or clear
    /// onPaint.
    /// </summary>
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
