using TMPro;
using UnityEngine;

/// <summary>
/// Sizes a text's font so that its text fits the text's width on one line, up to MaxFontSize; sets the
/// colour and font of the object's own text.
/// </summary>
public class LocalizeAutoFontSize : MonoBehaviour
{
    public float MaxFontSize = 35;

    private TextMeshProUGUI Text => GetComponentInChildren<TextMeshProUGUI>();

    public Color Color { get => Text.color; set => Text.color = value; }

    /// <summary>Switches the text to the font asset of that name; an unknown name keeps the font.</summary>
    public void ChangeFont(string fontName)
    {
        var font = Resources.Load<TMP_FontAsset>(fontName);
        if (font != null) Text.font = font;
    }

    public float GetUpdatedFontSize(TextMeshProUGUI target, string text)
    {
        target.text = text;
        target.fontSize = MaxFontSize;
        float width = target.rectTransform.rect.width, preferred = target.preferredWidth;
        return preferred > width && preferred > 0f ? MaxFontSize * width / preferred : MaxFontSize;
    }
}
