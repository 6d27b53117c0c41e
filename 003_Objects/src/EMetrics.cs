/// <summary>
/// The values of EMetrics that TasksHandler.cs name.
/// </summary>
public enum EMetrics
{
    HasTaskPlayerGageIncreased
}
