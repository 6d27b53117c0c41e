namespace Managers
{
    /// <summary>
    /// The transition between the menu's routines; the main manager removes it when leaving.
    /// </summary>
    public class SroutineTransitionManager : Singleton<SroutineTransitionManager>
    {
    }
}
