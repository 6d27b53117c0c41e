using UnityEngine;

/// <summary>
/// The store reviews the build must pass: on Apple's platforms a feature waits for the review (setting
/// appleReviewed); everywhere else nothing waits.
/// </summary>
public static class Observer
{
    public static bool appleReviewed;

    public static bool IsAppleReviewed() =>
        appleReviewed || (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer);
}
