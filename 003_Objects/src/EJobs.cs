/// <summary>
/// The values of EJobs that BodyHandler.cs, PooAndPeeGodHandler.cs name.
/// </summary>
public enum EJobs
{
    SECURITY,
    MORTICIAN
}
