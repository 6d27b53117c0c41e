/// <summary>
/// The values of ELogType that Crow.cs, WitchDoctor.cs name.
/// </summary>
public enum ELogType
{
    Classical
}
