using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// The counter cooldown button held to use: called as the hold starts, each frame with the
/// seconds held, and when it ends with the seconds held.
/// </summary>
public partial class UICounterCooldownButton
{
    public Action OnHoldStart;
    public Action<float> OnHeld;
    public new Action<float> OnHoldEnd;

    /// <summary>The count the badge shows.</summary>
    public int CounterValue
    {
        get => currentCount;
        set => SetCounterText(value);
    }

    /// <summary>Shows the count on the badge.</summary>
    public void SetCounterText(int count)
    {
        currentCount = count;
        if (counterText != null) counterText.text = count.ToString();
        if (counterTextBackground != null) counterTextBackground.gameObject.SetActive(count > 0);
    }

    /// <summary>Gives a button made in code the badge parts the inspector gives a prefab.</summary>
    internal new void SetUpParts(TextMeshProUGUI text, Image background)
    {
        base.SetUpParts(text, background);
        if (counterText == null) counterText = text;
        if (counterTextBackground == null) counterTextBackground = background;
    }
}
