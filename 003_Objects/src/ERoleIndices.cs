/// <summary>
/// The values of ERoleIndices that HNSOwl.cs name.
/// </summary>
public enum ERoleIndices
{
    HNSDoge
}
