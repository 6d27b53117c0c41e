using UnityEngine;

/// <summary>
/// The customization menu: a player may change its nickname ten times, and the menu's nickname
/// field is open only while it has changes left.
/// </summary>
public class CustomizationMenuHandler : Singleton<CustomizationMenuHandler>
{
    private const string NicknameChangesKey = "NicknameChanges";

    public GameObject nicknameField;

    public bool CanChangeNickname => PlayerPrefs.GetInt(NicknameChangesKey, 0) < 10;

    public void CheckBelow10NicknameChanges()
    {
        if (nicknameField != null) nicknameField.SetActive(CanChangeNickname);
    }
}
