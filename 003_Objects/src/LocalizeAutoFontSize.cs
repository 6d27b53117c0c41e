using TMPro;
using UnityEngine;

/// <summary>
/// Sizes a text's font so that its text fits the text's width on one line, up to MaxFontSize.
/// </summary>
public class LocalizeAutoFontSize : MonoBehaviour
{
    public float MaxFontSize = 35;

    public float GetUpdatedFontSize(TextMeshProUGUI target, string text)
    {
        target.text = text;
        target.fontSize = MaxFontSize;
        float width = target.rectTransform.rect.width, preferred = target.preferredWidth;
        return preferred > width && preferred > 0f ? MaxFontSize * width / preferred : MaxFontSize;
    }
}
