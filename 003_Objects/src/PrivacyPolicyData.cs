using System;

/// <summary>What the privacy policy panel does with the answer: writes it to PlayFab, goes on, and whether only new policies are shown.</summary>
public class PrivacyPolicyData
{
    public Action<bool> WriteToPlayfab;
    public Action ProceedAfterPrivacyCheck;
    public bool OnlyShowNewPolicies;
}
