using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The cooldown button as a role's kill button: made in code (with its click, its label and
/// what starts its cooldown), put on cooldown, overridden, and disposed of.
/// </summary>
public partial class UICooldownButton
{
    private Action onCooldownStart;

    public UICooldownButton()
    {
    }

    /// <summary>
    /// A button made in code: clicking runs onClick; shown tells whether it shows; text is the
    /// text it mirrors (the HUD kill button's label); name its own label; onCooldownStart runs
    /// whenever its cooldown starts.
    /// </summary>
    public UICooldownButton(Action onClick, bool shown, TMP_Text text, string name, Action onCooldownStart)
    {
        ClickAction = onClick;
        ShowManually = shown;
        MirroredText = text;
        ButtonName = name;
        this.onCooldownStart = onCooldownStart;
    }

    /// <summary>The text the button mirrors, and its own label.</summary>
    public TMP_Text MirroredText { get; private set; }
    public string ButtonName { get; private set; }

    /// <summary>Whether the button is tinted when it can be used.</summary>
    public bool ColortintOnAvailable;

    /// <summary>Whether the role shows the button itself (rather than the HUD).</summary>
    public bool ShowManually;

    /// <summary>The cooldown SetOnCooldown starts instead of the full cooldown; null for the full one.</summary>
    public float? MaxCooldownOverride;

    public float OverrideMaxCooldown
    {
        get => MaxCooldownOverride ?? (float)DefaultCooldown;
        set => MaxCooldownOverride = value;
    }

    /// <summary>What a click does instead of the button's own action; null for its own.</summary>
    public Action OnClickOverride
    {
        get => ClickOverride;
        set => ClickOverride = value;
    }

    /// <summary>Whether the button shows.</summary>
    public bool IsActive
    {
        get => this != null && gameObject != null && gameObject.activeSelf;
        set
        {
            if (gameObject != null) gameObject.SetActive(value);
        }
    }

    public void SetInteractable(bool interactable) => Interactable = interactable;

    /// <summary>Starts the cooldown (the override's, else the full one); false ends it.</summary>
    public void SetOnCooldown(bool onCooldown = true)
    {
        if (!onCooldown)
        {
            ResetCooldown();
            return;
        }

        onCooldownStart?.Invoke();
        StartCooldown(MaxCooldownOverride ?? (float)DefaultCooldown);
    }

    public void ManuallySetBackgroundColor(Color color) => SetColor(null, color);

    private Objects.UI.MaskedImage fillImage;

    /// <summary>The button's own image.</summary>
    public UnityEngine.UI.Image ButtonImage => GetComponent<UnityEngine.UI.Image>();

    /// <summary>The fill over the button (cropped by its mask while it cools down).</summary>
    public Objects.UI.MaskedImage Image
    {
        get
        {
            if (fillImage != null) return fillImage;
            var holder = new GameObject(name + " Fill");
            holder.transform.SetParent(transform, false);
            fillImage = holder.AddComponent<Objects.UI.MaskedImage>();
            fillImage.rectMask = holder.AddComponent<UnityEngine.UI.RectMask2D>();
            return fillImage;
        }
    }

    /// <summary>The button's title (its label).</summary>
    public TMP_Text TitleText => Label;

    /// <summary>Shows the button usable, or hides it.</summary>
    public void ToggleActivation(bool active)
    {
        gameObject.SetActive(active);
        if (active && !IsLocked) Interactable = true;
    }

    /// <summary>Starts the full cooldown.</summary>
    public void StartCountdown() => StartCooldown();

    public void StopCooldown() => ResetCooldown();

    /// <summary>Shows the ability's duration (the seconds left, or the full cooldown) on the fill.</summary>
    public void StartDurationCooldown(float? secondsLeft = null)
    {
        float total = Mathf.Max(0.0001f, (float)DefaultCooldown);
        float left = secondsLeft ?? total;
        Image.fillAmount = Mathf.Clamp01(left / total);
    }

    /// <summary>Takes the button away for good: its actions are dropped and its object destroyed.</summary>
    public void Dispose()
    {
        ClickAction = null;
        ClickOverride = null;
        onCooldownStart = null;
        if (this != null && gameObject != null) Destroy(gameObject);
    }
}
