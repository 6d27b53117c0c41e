/// <summary>
/// The values of ESoundParameter that HootAndSeekManager.cs name.
/// </summary>
public enum ESoundParameter
{
    SENSOR
}
