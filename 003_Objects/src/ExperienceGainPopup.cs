using Objects;
using TMPro;
using UnityEngine;

/// <summary>The popup that shows the experience a catch-up gave the player.</summary>
public class ExperienceGainPopup : MonoBehaviour
{
    [SerializeField] private TMP_Text experienceText;

    /// <summary>The experience gained, as the popup shows it.</summary>
    public int Gained { get; private set; }

    /// <summary>Shows the experience the catch-up added (none when it failed).</summary>
    public void UpdateCatchUpBalance(ExperienceCatchUpResponse response)
    {
        Gained = response != null ? response.Progress : 0;
        if (experienceText != null)
            experienceText.text = "+" + Gained + " XP";
    }
}
