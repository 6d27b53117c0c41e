using UnityEngine;

/// <summary>The privacy policy panel: shown with what to do with the player's answer.</summary>
public class PrivacyPolicyHandler : Singleton<PrivacyPolicyHandler>
{
    public GameObject panel;
    public PrivacyPolicyData Current { get; private set; }

    public void Open(PrivacyPolicyData data)
    {
        Current = data;
        if (panel != null) panel.SetActive(true);
    }

    /// <summary>The player answered: the answer is written and, accepted, the game goes on.</summary>
    public void Answer(bool accepted)
    {
        if (panel != null) panel.SetActive(false);
        Current?.WriteToPlayfab?.Invoke(accepted);
        if (accepted) Current?.ProceedAfterPrivacyCheck?.Invoke();
    }
}
