/// <summary>
/// The values of EConfigOptionSelectionState that GameplayMapManager.cs name.
/// </summary>
public enum EConfigOptionSelectionState
{
    ALL_DISABLED
}
