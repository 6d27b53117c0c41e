using UnityEngine;

public partial class AccountManager
{
    private const string HandednessKey = "Handedness";

    /// <summary>The player's handedness ("handRight" or "handLeft"), right by default.</summary>
    public string GetHandedness => PlayerPrefs.GetString(HandednessKey, nameof(SearchString.handRight));
}
