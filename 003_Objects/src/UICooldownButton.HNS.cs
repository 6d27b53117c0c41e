using System;
using System.Collections.Generic;
using Objects.PlayerRoles.HootAndSeek;
using UnityEngine;

/// <summary>
/// What the hide-and-seek roles do with a cooldown button: countdowns with a callback when they
/// end, locks, icons and colours, its particles, its assets and texts, and the tools on it.
/// </summary>
public partial class UICooldownButton
{
    public const string AbilityIconsPath = "UI/Icons/Abilities/";
    public const string SkillAssetsPath = "UI/Skills/";

    private Action countdownDone;
    private Action pressAction;
    private readonly List<object> tools = new List<object>();

    /// <summary>The gold the button's skill costs.</summary>
    public int SkillGold;

    /// <summary>Set when the button's global ability was just used (its cooldown then runs from the start).</summary>
    public bool justUsedGlobalAbility;

    /// <summary>Whether the button has nothing to act on (shown dimmed).</summary>
    public bool HasNoTarget { get; private set; }

    /// <summary>The icons shown (the second while the button is toggled), and the asset and font codes.</summary>
    public EAbilityContext Icon { get; private set; }
    public EAbilityContext? AlternateIcon { get; private set; }
    public UIPack.ECodeString? AssetCode { get; private set; }
    public UIPack.EFontCodeString? FontCode { get; private set; }

    /// <summary>The colours of the background and the icon, enabled and disabled (two each: main and shade).</summary>
    public Color[] BackgroundColorsEnabled { get; private set; } = { Color.white, Color.white };
    public Color[] BackgroundColorsDisabled { get; private set; } = { Color.gray, Color.gray };
    public Color[] IconColorsEnabled { get; private set; } = { Color.white, Color.white };
    public Color[] IconColorsDisabled { get; private set; } = { Color.gray, Color.gray };

    /// <summary>The button's particles: their colour, their most per second, and their size.</summary>
    public Color ParticleColor { get; private set; } = Color.white;
    public float ParticleEmissionMaxRate { get; private set; }
    public float ParticleSize { get; private set; } = 1f;

    /// <summary>The keyword the button is named by.</summary>
    public string NameKeyword { get; private set; }

    public Transform tf => transform;

    public RectTransform RectTransform => transform as RectTransform;

    /// <summary>Counts down the seconds (none: the button is ready at once).</summary>
    public void SetSecondsToCooldown(float seconds) => SetSecondsToCooldown(seconds, (Action)null);

    /// <summary>Counts down the seconds, then calls done (at once when there are none).</summary>
    public void SetSecondsToCooldown(float seconds, Action done)
    {
        countdownDone = null;
        if (seconds <= 0f)
        {
            ResetCooldown();
            done?.Invoke();
            return;
        }
        countdownDone = done;
        HookCountdownDone();
        StartCooldown(seconds);
    }

    private bool countdownDoneHooked;

    /// <summary>Once hooked, the end of each countdown calls what waited on it (once).</summary>
    private void HookCountdownDone()
    {
        if (countdownDoneHooked) return;
        countdownDoneHooked = true;
        OnCooldownOver += () =>
        {
            var done = countdownDone;
            countdownDone = null;
            done?.Invoke();
        };
    }

    /// <summary>Counts down the seconds, then calls done with the value; stopCurrentCooldown drops the countdown running first.</summary>
    public void SetSecondsToCooldown<T>(float seconds, Action<T> done, T value, bool stopCurrentCooldown = false)
    {
        if (stopCurrentCooldown) StopAllCooldowns();
        SetSecondsToCooldown(seconds, done != null ? () => done(value) : null);
    }

    /// <summary>Ends every countdown without calling what waited on it.</summary>
    public void StopAllCooldowns()
    {
        countdownDone = null;
        ResetCooldown();
    }

    /// <summary>Ends the countdown at once (what waited on it is called).</summary>
    public void ForceToNextStep() => ResetCooldown();

    public void ForceCooldown(float seconds) => StartCooldown(seconds);

    /// <summary>Calls the action each time a countdown ends.</summary>
    public void SetCallbackDone(Action done)
    {
        if (done != null) OnCooldownOver += done;
    }

    /// <summary>Locks the button (it can't be pressed) or unlocks it; updateVisual greys it while locked.</summary>
    public void SetLocked(bool _lock, bool _updateVisual = true)
    {
        if (_lock) Lock();
        else Unlock();
        if (_updateVisual) ApplyColors();
    }

    /// <summary>Shows the button, pressable unless it is locked.</summary>
    public void EnsureActiveState()
    {
        gameObject.SetActive(true);
        Interactable = !IsLocked;
        ApplyColors();
    }

    public void SetActive(bool active) => gameObject.SetActive(active);

    public void SetIcon(EAbilityContext icon)
    {
        Icon = icon;
        var sprite = Resources.Load<Sprite>(AbilityIconsPath + icon);
        if (sprite != null) Sprite = sprite;
    }

    /// <summary>Sets the icon, and the one shown while the button is toggled.</summary>
    public void SetIcon(EAbilityContext icon, EAbilityContext toggledIcon)
    {
        SetIcon(icon);
        AlternateIcon = toggledIcon;
    }

    public void SetBackgroundColorEnable(Color[] colors) { BackgroundColorsEnabled = colors; ApplyColors(); }
    public void SetBackgroundColorDisable(Color[] colors) { BackgroundColorsDisabled = colors; ApplyColors(); }
    public void SetIconColorsEnable(Color[] colors) { IconColorsEnabled = colors; ApplyColors(); }
    public void SetIconColorsDisable(Color[] colors) { IconColorsDisabled = colors; ApplyColors(); }

    /// <summary>Colours the button as its state is: enabled or disabled.</summary>
    private void ApplyColors()
    {
        var background = Interactable && !IsLocked ? BackgroundColorsEnabled : BackgroundColorsDisabled;
        if (background != null && background.Length > 0) SetColor(background[0]);
    }

    public void SetParticleColor(Color color) => ParticleColor = color;
    public void SetParticleEmissionMaxRate(float rate) => ParticleEmissionMaxRate = rate;
    public void SetParticleSize(float size) => ParticleSize = size;

    /// <summary>What a press does, a click does, and what is called once the button is ready again (and on cancel).</summary>
    public void SetEvents(Action onPress, Action onClick, Action onReady, Action onCancel = null)
    {
        if (pressAction == null && onPress != null) OnClickPre += () => pressAction?.Invoke();
        pressAction = onPress;
        ClickAction = onClick;
        if (onReady != null) OnCooldownOver += onReady;
        if (onCancel != null) OnHoldEnd += onCancel;
    }

    /// <summary>The button's picture (and name font) by their codes.</summary>
    public void SetAssets(UIPack.ECodeString code, UIPack.EFontCodeString? font = null)
    {
        AssetCode = code;
        FontCode = font;
        var sprite = Resources.Load<Sprite>(SkillAssetsPath + code);
        if (sprite != null) Sprite = sprite;
    }

    /// <summary>Puts the tool (what the button acts on) on the button.</summary>
    public void AddComponent(object tool)
    {
        if (tool != null) tools.Add(tool);
    }

    public IReadOnlyList<object> Tools => tools;

    /// <summary>Sets the parameters: the delay before the first use, whether it is locked, pressable, and shows its countdown.</summary>
    public void SetParameter(float startDelay, bool locked, bool interactable, bool showCooldown, object extra = null)
    {
        if (locked) Lock();
        Interactable = interactable && !locked;
        ShowCooldown = showCooldown;
        if (startDelay > 0f) StartCooldown(startDelay);
    }

    /// <summary>The button has nothing to act on (dimmed), or has.</summary>
    public void UpdateButton(bool noTarget)
    {
        HasNoTarget = noTarget;
        SetColor(noTarget ? Color.gray : Color.white);
    }

    /// <summary>Shows the cooldown left: counts it down, or makes the button ready when none is left.</summary>
    public void UpdateButton(float cooldownLeft)
    {
        if (cooldownLeft > 0f)
        {
            if (Mathf.Abs(CooldownInSeconds - cooldownLeft) > 0.05f) StartCooldown(cooldownLeft);
        }
        else if (CooldownInSeconds > 0f) ResetCooldown();
    }

    /// <summary>Writes the text on the button (in the format given, where "{0}" is the text).</summary>
    public void UpdateText(string text, string format = null) => SetText(format != null ? string.Format(format, text) : text);

    /// <summary>Names the button by the keyword; UpdateBaseText then writes it.</summary>
    public UICooldownButton SetNameKeyword(string keyword)
    {
        NameKeyword = keyword;
        return this;
    }

    public void UpdateBaseText() => SetText(Localization.Instance.GetLocalizedString(NameKeyword));

    /// <summary>Drops what the button kept: its target and its status texts.</summary>
    public void UncacheData()
    {
        SetTarget(null);
        ClearQueues();
    }

    /// <summary>Whether a disruption holds the local player's abilities now.</summary>
    public bool IsPlayerAbilityDisrupted() => Manager_DisruptionInspections.Instance.IsDisrupted;
}
