/// <summary>
/// The values of AccountState that QuickSwapAccountUI.cs name.
/// </summary>
public enum AccountState
{
    PostLoginGGDR
}
