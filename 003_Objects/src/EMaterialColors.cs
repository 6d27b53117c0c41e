/// <summary>
/// The values of EMaterialColors that Mortician.cs name.
/// </summary>
public enum EMaterialColors
{
    None
}
