/// <summary>
/// The values of APIStatus that DailyLoginManager.cs name.
/// </summary>
public enum APIStatus
{
    Success
}
