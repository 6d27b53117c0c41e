/// <summary>
/// The values of BackendType that ShopPackHandler.cs name.
/// </summary>
public enum BackendType
{
    EITCost
}
