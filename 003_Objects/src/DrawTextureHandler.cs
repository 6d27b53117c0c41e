using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A canvas the player paints on: a texture over the handler's rect, painted in the brush colour
/// along each stroke, with the share of it painted so far. Positions are given as shares of the
/// screen (0 to 1 across and up).
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class DrawTextureHandler : MonoBehaviour
{
    [SerializeField] private RawImage canvasImage;
    [SerializeField] private int brushRadius = 6;
    [SerializeField] private ParticleSystem paintParticles;

    /// <summary>The share of the canvas that counts as painted already (taken off the goal).</summary>
    public float _minPaintPercent = 0.05f;

    /// <summary>The painted area (in the rect's units squared) the task asks for.</summary>
    public float minPaintedPercent;

    /// <summary>The brush colour strokes are painted in.</summary>
    public Color brushColor = Color.white;

    /// <summary>The collider the brush snaps to while painting.</summary>
    public Collider2D snapCollider;

    /// <summary>Where the brush's tip is on screen.</summary>
    public Vector2 cursorEndPosition;

    private Texture2D texture;
    private bool[] painted;
    private int paintedCount;
    private bool emitting;

    /// <summary>The shortest stroke, in texture pixels, that is painted.</summary>
    public float MinDrawDistance { get; set; } = 1f;

    /// <summary>The share of the canvas painted, 0 to 1.</summary>
    public float Percentage => painted == null || painted.Length == 0 ? 0f : paintedCount / (float)painted.Length;

    /// <summary>Whether the brush's paint particles play (at the brush's tip).</summary>
    public bool emitParticles
    {
        get => emitting;
        set
        {
            emitting = value;
            if (paintParticles == null)
                return;
            if (value)
            {
                paintParticles.transform.position = cursorEndPosition;
                paintParticles.Play();
            }
            else
                paintParticles.Stop();
        }
    }

    private RectTransform rectTransform => (RectTransform)transform;

    /// <summary>The canvas's rect (the handler's rect).</summary>
    public Rect GetRect() => rectTransform.rect;

    /// <summary>A blank canvas: nothing painted.</summary>
    public void Reset()
    {
        Rect rect = GetRect();
        int width = Mathf.Max(1, Mathf.RoundToInt(rect.width));
        int height = Mathf.Max(1, Mathf.RoundToInt(rect.height));
        if (texture == null || texture.width != width || texture.height != height)
            texture = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                texture.SetPixel(x, y, Color.clear);
        texture.Apply();
        painted = new bool[width * height];
        paintedCount = 0;
        if (canvasImage != null)
            canvasImage.texture = texture;
    }

    /// <summary>
    /// Paints the stroke between the two positions (shares of the screen). A stroke shorter than
    /// MinDrawDistance pixels, or off the canvas at both ends, is not painted: false.
    /// </summary>
    public bool DrawPoint(Vector2 from, Vector2 to)
    {
        if (texture == null)
            Reset();
        Vector2 start = ToPixel(from);
        Vector2 end = ToPixel(to);
        if (Vector2.Distance(start, end) < MinDrawDistance || (!OnCanvas(start) && !OnCanvas(end)))
            return false;

        int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(start, end) / Mathf.Max(1, brushRadius * 0.5f)));
        for (int i = 0; i <= steps; i++)
            Stamp(Vector2.Lerp(start, end, i / (float)steps));
        texture.Apply();
        return true;
    }

    private Vector2 ToPixel(Vector2 screenShare)
    {
        Vector2 screen = new Vector2(screenShare.x * Screen.width, screenShare.y * Screen.height);
        Canvas canvas = GetComponentInParent<Canvas>();
        Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screen, cam, out Vector2 local);
        Rect rect = GetRect();
        return new Vector2((local.x - rect.xMin) / Mathf.Max(1f, rect.width) * texture.width,
            (local.y - rect.yMin) / Mathf.Max(1f, rect.height) * texture.height);
    }

    private bool OnCanvas(Vector2 pixel) =>
        pixel.x >= 0 && pixel.y >= 0 && pixel.x < texture.width && pixel.y < texture.height;

    private void Stamp(Vector2 center)
    {
        int cx = Mathf.RoundToInt(center.x), cy = Mathf.RoundToInt(center.y);
        for (int y = cy - brushRadius; y <= cy + brushRadius; y++)
        {
            for (int x = cx - brushRadius; x <= cx + brushRadius; x++)
            {
                if (x < 0 || y < 0 || x >= texture.width || y >= texture.height)
                    continue;
                if ((x - cx) * (x - cx) + (y - cy) * (y - cy) > brushRadius * brushRadius)
                    continue;
                texture.SetPixel(x, y, brushColor);
                int index = y * texture.width + x;
                if (!painted[index])
                {
                    painted[index] = true;
                    paintedCount++;
                }
            }
        }
    }
}
