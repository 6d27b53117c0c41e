using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The handler as a picture panel sets it up: the mask over the picture's rect (clear until
/// painted), the pen, how accurate and how often painting is, and painting at a screen point.
/// </summary>
public partial class PaintMask_Handler
{
    /// <summary>
    /// Sets the mask up over the rect: a clear texture of the rect's size on the mask image, the
    /// pen of that shape (its sizes: radius, then width and height), painting or erasing. The
    /// picture and its colours are the panel's to show; the mask only hides and reveals them.
    /// </summary>
    public void Init(RawImage _maskImage, RectTransform _maskRectTransform, Sprite _visual, Color[] _visualColors,
        PenShape _penShape, float[] _penSizes, bool _inversePainting, RectOffset _limitOffset)
    {
        maskImage = _maskImage;
        maskRectTransform = _maskRectTransform;
        penShape = _penShape;
        if (_penSizes != null && _penSizes.Length > 0)
        {
            penRadius = _penSizes[0];
            penWidth = _penSizes.Length > 1 ? _penSizes[1] : penRadius * 2f;
            penHeight = _penSizes.Length > 2 ? _penSizes[2] : penWidth;
        }
        isInversePainting = _inversePainting;
        width = Mathf.Max(1, Mathf.RoundToInt(_maskRectTransform.rect.width));
        height = Mathf.Max(1, Mathf.RoundToInt(_maskRectTransform.rect.height));
        maskTexture = new Texture2D(width, height);
        // Painting reveals a clear mask; inverse painting erases a full one.
        maskedPixels = SetupMaskPixels(_inversePainting ? Color.white : Color.clear, maskTexture);
        maskImage.texture = maskTexture;
        lastPaintPos = null;
        isInit = true;
    }

    /// <summary>How much of the mask is sampled for the progression (percent), and the least time between two paints.</summary>
    public void SetOptimization(float _maskPercentAccuracy, float _delayBetweenPainting)
    {
        maskPercentAccuracy = _maskPercentAccuracy;
        delayBetweenPainting = _delayBetweenPainting;
    }

    /// <summary>Paints at the screen point (the pointer's), in the mask's own space.</summary>
    public bool PaintClickMode(Vector2 _screenPosition)
    {
        if (maskRectTransform == null
            || !RectTransformUtility.ScreenPointToLocalPointInRectangle(maskRectTransform, _screenPosition, null, out Vector2 local))
            return false;
        return Paint(local);
    }
}
