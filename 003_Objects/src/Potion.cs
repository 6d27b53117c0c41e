using UnityEngine;
using UnityEngine.UI;

public class Potion : MonoBehaviour
{
    [SerializeField]
    private Image outlineImage;
    [SerializeField]
    private Image highlightImage;
    public Image[] liquidImages;

    /// <summary>
    /// A layer of liquid is shown by its image's colour: alpha 0 is an empty layer. Layers fill from the bottom (index 0);
    /// the flask is full once no layer is empty.
    /// </summary>
    public bool IsFull
    {
        get
        {
            foreach (var liquid in liquidImages)
                if (liquid.color.a <= 0)
                    return false;
            return true;
        }
    }

    public void SetColor(Color color)
    {
        foreach (var liquid in liquidImages)
            liquid.color = color;
    }

    public void SetColor(Color[] colors)
    {
        for (int i = 0; i < liquidImages.Length; i++)
            liquidImages[i].color = i < colors.Length ? colors[i] : Color.clear;
    }

    public void SetEmpty()
    {
        SetColor(Color.clear);
        SetHighlight(false);
    }

    public void SetHighlight(bool isHighlighted)
    {
        if (highlightImage != null)
            highlightImage.enabled = isHighlighted;
    }

    public void AddLiquid(Color color)
    {
        foreach (var liquid in liquidImages)
        {
            if (liquid.color.a <= 0)
            {
                liquid.color = color;
                return;
            }
        }
    }

    public void RemoveLiquid()
    {
        for (int i = liquidImages.Length - 1; i >= 0; i--)
        {
            if (liquidImages[i].color.a > 0)
            {
                liquidImages[i].color = Color.clear;
                return;
            }
        }
    }
}
