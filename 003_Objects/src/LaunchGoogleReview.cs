using UnityEngine;

/// <summary>
/// Asks the player to review the game on the Play Store, once; there is no Play Store here, so
/// asking only marks it asked.
/// </summary>
public static class LaunchGoogleReview
{
    public static bool WasInit;

    public static void ReviewAsk()
    {
        WasInit = true;
        Debug.Log("[Review] no store to ask on");
    }
}
