/*
 * Shows a text banner with a line on each side for a fixed time. SetMessage fills and measures the
 * text, sizes and places both lines, tints everything light red for errors or white otherwise,
 * then starts a coroutine that shows the object, waits DisplaySeconds and hides it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public partial class SystemMessageHandler : MonoBehaviour
{
    public TextMeshProUGUI messageText;
    /// <summary>
    /// Needs at least two images: index 0 is the left line, index 1 the right.
    /// </summary>
    public Image[] lines;

    public void SetMessage(string message, bool isError)
    {
        float width = Camera.main.pixelWidth;
        float height = Camera.main.pixelHeight;
        float textOffset = 64;
        float lineOffset = 16;

        messageText.text = message;
        // Rebuilds the text mesh now so GetRenderedValues measures the new message.
        messageText.ForceMeshUpdate();

        // Rendered size as a fraction of the camera's pixel size, with the width fraction then
        // fixed at one half.
        Vector2 textSize = messageText.GetRenderedValues() / new Vector2(width, height);
        textSize.x = 0.5f;

        // Left Line
        lines[0].rectTransform.sizeDelta = (textSize / 2f) - (new Vector2(textOffset, -lineOffset) / new Vector2(width, height));
        lines[0].rectTransform.anchoredPosition = new Vector2(-width - textOffset, height - lineOffset);
        // Right Line
        lines[1].rectTransform.sizeDelta = (textSize / 2f) - (new Vector2(textOffset, -lineOffset) / new Vector2(width, height));
        lines[1].rectTransform.anchoredPosition = new Vector2(width + textOffset, height - lineOffset);

        if(isError)
        {
            messageText.color = new Color(1,0.6f,0.6f);
            lines[0].color = new Color(1,0.6f,0.6f);
            lines[1].color = new Color(1,0.6f,0.6f);
        }
        else
        {
            messageText.color = new Color(1, 1, 1);
            lines[0].color = new Color(1, 1, 1);
            lines[1].color = new Color(1, 1, 1);
        }

        // Unity cannot start a coroutine on an inactive object, so this object must already be
        // active. Each call starts another routine, and an earlier one still waiting hides the
        // banner on its own schedule.
        StartCoroutine(DisplayRoutine());
    }
}

public partial class SystemMessageHandler
{
    /// <summary>Seconds a system message stays up before its banner hides.</summary>
    private const float DisplaySeconds = 3f;

    private System.Collections.IEnumerator DisplayRoutine()
    {
        gameObject.SetActive(true);
        yield return new WaitForSeconds(DisplaySeconds);
        gameObject.SetActive(false);
    }
}
