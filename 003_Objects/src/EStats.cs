/// <summary>
/// The values of EStats that Artifact.cs name.
/// </summary>
public enum EStats
{
    Corrupt
}
