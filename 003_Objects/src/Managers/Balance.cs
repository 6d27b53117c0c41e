namespace Managers
{
    /// <summary>
    /// The player's balance display; the main manager removes it when leaving.
    /// </summary>
    public class Balance : Singleton<Balance>
    {
    }
}
