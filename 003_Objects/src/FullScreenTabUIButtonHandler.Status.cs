using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tab's texts (header, status and footer), its icon, whether it can be pressed, and its
/// colours when selected and when not (set by a colour callback each time the tab turns on or off).
/// </summary>
public partial class FullScreenTabUIButtonHandler
{
    /// <summary>The colours of the tab's parts in one state.</summary>
    [Serializable]
    public class TabColors
    {
        public Color hoverTextColor = Color.white;
        public Color textColor = Color.white;
        public Color imageColor = Color.white;
        public Color iconColor = Color.white;
        public Color backgroundColor = Color.white;
    }

    [SerializeField] private TMP_Text headerText;
    [SerializeField] private TMP_Text statusText;
    [SerializeField] private TMP_Text footerText;

    public TabColors selectedColors = new TabColors();
    public TabColors tabColors = new TabColors();

    private Action customColor;

    public Toggle Tab => toggle;

    public TMP_Text StatusText => statusText;

    public bool IsInteractable => toggle != null && toggle.interactable;

    public void SetHeaderText(string value)
    {
        if (headerText != null)
            headerText.text = value;
        else
            SetText(value);
    }

    public void SetStatusText(string value)
    {
        if (statusText != null)
            statusText.text = value;
    }

    public void SetFooterText(string value)
    {
        if (footerText != null)
            footerText.text = value;
    }

    public void SetIcon(Sprite icon)
    {
        if (activeIcon != null) SetActiveIconSprite(icon);
        if (inactiveIcon != null) SetInActiveIconSprite(icon);
    }

    public void ToggleInteractable(bool interactable)
    {
        if (toggle != null)
            toggle.interactable = interactable;
    }

    /// <summary>Each time the tab turns on or off the callback sets the colours, which the tab then shows.</summary>
    public void SetCustomColor(Action setColors)
    {
        customColor = setColors;
        if (toggle != null)
            toggle.onValueChanged.AddListener(_ => ApplyCustomColor());
    }

    private void ApplyCustomColor()
    {
        customColor?.Invoke();
        TabColors colors = toggle != null && toggle.isOn ? selectedColors : tabColors;
        if (textObj != null) textObj.color = colors.textColor;
        if (fill != null) fill.color = colors.imageColor;
        if (activeIcon != null) activeIcon.color = colors.iconColor;
        if (inactiveIcon != null) inactiveIcon.color = colors.iconColor;
        if (shadow != null) shadow.color = colors.backgroundColor;
    }
}
