// Stand-in for the licence service: it always refuses, so no machine is ever licensed ("in state machine").
/// <summary>
/// The licence check of the game's gacha machines. There is no licence service here: every check refuses, and no
/// setting, key or date changes that.
/// </summary>
public static class LicenseManager
{
    public static bool IsInStateMachine() => false;
}
