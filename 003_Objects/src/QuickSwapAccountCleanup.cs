/// <summary>Whether quitting switches the account quickly (without signing out).</summary>
public class QuickSwapAccountCleanup : Singleton<QuickSwapAccountCleanup>
{
    public bool QuitQuick;

    public void UpdateQuitQuick(bool quick) => QuitQuick = quick;
}
