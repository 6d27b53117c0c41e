/// <summary>
/// The values of EHideIdOfCosmetic that CarnivalManager.cs name.
/// </summary>
public enum EHideIdOfCosmetic
{
    FirstPersonItem
}
