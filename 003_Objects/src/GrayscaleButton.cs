using UnityEngine;
using UnityEngine.UI;

/// <summary>A panel button that turns grey while it can't be pressed.</summary>
[RequireComponent(typeof(Button))]
public class GrayscaleButton : MonoBehaviour
{
    [SerializeField] private Color disabledColor = new(0.5f, 0.5f, 0.5f, 1f);

    private Color enabledColor = Color.white;
    private bool colorSaved;

    /// <summary>Lets the button be pressed in its own colours, or greys it and blocks presses.</summary>
    public void Interactable(bool interactable)
    {
        Button button = GetComponent<Button>();
        if (!colorSaved && button.image != null)
        {
            enabledColor = button.image.color;
            colorSaved = true;
        }

        button.interactable = interactable;
        if (button.image != null)
            button.image.color = interactable ? enabledColor : disabledColor;
    }
}
