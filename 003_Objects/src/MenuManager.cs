using UnityEngine;

/// <summary>
/// The main menu: whether the player went through its first-time setup.
/// </summary>
public partial class MenuManager : SingletonMonoBehaviour<MenuManager>
{
    public const string FirstTimeSetupKey = "first_time_setup";

    public bool HasFirstTimeSetup() => PlayerPrefs.GetInt(FirstTimeSetupKey, 0) == 1;
}
