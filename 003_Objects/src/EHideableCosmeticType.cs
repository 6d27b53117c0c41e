/// <summary>
/// The values of EHideableCosmeticType that CarnivalManager.cs name.
/// </summary>
public enum EHideableCosmeticType
{
    FirstPersonItem
}
