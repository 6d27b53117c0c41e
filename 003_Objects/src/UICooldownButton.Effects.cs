using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cooldown button's effects: its sprite, its glow (the effect shown while usable), how fast
/// it cools down passively, and whether it takes clicks.
/// </summary>
public partial class UICooldownButton
{
    /// <summary>Whether the glow effect is on.</summary>
    public bool lastEffect { get; private set; }

    /// <summary>How much faster than normal the passive cooldown runs (added to 1).</summary>
    public float PassiveCoolDownMultiplier;

    /// <summary>Whether the button takes clicks.</summary>
    public bool Interactivity
    {
        get => Interactable;
        set => Interactable = value;
    }

    public void ChangeSprite(Sprite sprite)
    {
        var image = GetComponent<Image>();
        if (image != null) image.sprite = sprite;
    }

    /// <summary>Sets the full cooldown.</summary>
    public void ChangeCooldown(float seconds) => SetTimer(seconds);

    /// <summary>Starts a cooldown of the seconds given (shortened by the passive multiplier).</summary>
    public void ActivateCoolDown(float seconds) => StartCooldown(seconds / (1f + Mathf.Max(0f, PassiveCoolDownMultiplier)));

    /// <summary>Ends the cooldown at once.</summary>
    public void DeactivateCoolDown() => ResetCooldown();

    public void ApplyEffect() => lastEffect = true;

    public void ClearEffect() => lastEffect = false;
}
