namespace Managers
{
    /// <summary>
    /// The screen fade between scenes; the main manager removes it when leaving.
    /// </summary>
    public class Fade : Singleton<Fade>
    {
    }
}
