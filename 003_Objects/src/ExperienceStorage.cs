using Handlers;
using UnityEngine;

/// <summary>
/// The player's experience profile while the popup edits it: the gender and birthday picked now
/// and as first recorded, the sliders' ranges, the bonus experience, and whether the profile
/// changed or progressed.
/// </summary>
public static class ExperienceStorage
{
    /// <summary>The sliders' ranges: days in a month, months in a year, years back.</summary>
    public const float BirthDay = 31f;
    public const float BirthMonth = 12f;
    public const float BirthYear = 100f;

    /// <summary>The gender option picked now (null until one is).</summary>
    public static GameObject CurrentGenderSelection;

    /// <summary>The birthday sliders' positions picked now.</summary>
    public static float CurrentBirthDay;
    public static float CurrentBirthMonth;
    public static float CurrentBirthYear;

    /// <summary>The birthday ("day-month-year") and gender first recorded; empty until they are.</summary>
    public static string InitialDOBState = "";
    public static string InitialGenderState = "";

    /// <summary>The bonus experience the player already has.</summary>
    public static int BonusXP;

    /// <summary>Set once the profile was filled in, and once it differs from what was first recorded.</summary>
    public static bool ProfileChange;
    public static bool ProfileProgress;

    /// <summary>Whether the player is signed in to the backend.</summary>
    public static bool Authenticated => VerificationHandler.HasInstance && VerificationHandler.I.isSignedIn;
}
