/// <summary>
/// The values of ETaskHandler that BloodhavenTaskHandler.cs name.
/// </summary>
public enum ETaskHandler
{
    Prepare,
    PrepareStart,
    Start
}
