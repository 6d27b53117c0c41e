/// <summary>
/// The values of EPlayerType that BloodhavenTaskHandler.cs name.
/// </summary>
public enum EPlayerType
{
    Demon
}
