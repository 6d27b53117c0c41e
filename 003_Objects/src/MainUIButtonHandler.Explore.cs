using UnityEngine;

public partial class MainUIButtonHandler
{
    /// <summary>The colour of an active main button.</summary>
    public static Color color1 = new Color(0f, 0.8509805f, 0.5372549f);

    private const float LargeScale = 1.1f;

    private bool playable = true;
    private bool large;

    /// <summary>Whether the button can be pressed; its button follows.</summary>
    public bool buttonInteractable
    {
        get => playable;
        set
        {
            playable = value;
            if (button != null)
                button.interactable = value;
        }
    }

    /// <summary>Whether the button is drawn large.</summary>
    public bool isLarge
    {
        get => large;
        set
        {
            large = value;
            transform.localScale = Vector3.one * (value ? LargeScale : 1f);
        }
    }
}
