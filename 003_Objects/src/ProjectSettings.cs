using System;
using UnityEngine;

/// <summary>
/// The build's settings: which features the build lets through, and the shop's price bands.
/// </summary>
public static class ProjectSettings
{
    /// <summary>When the service last gave no answer at all.</summary>
    public static DateTime knownUnknownTimeStamp;

    /// <summary>Whether the build offers early access items.</summary>
    public static bool allowEarlyAccess = true;

    /// <summary>Whether gifting stays as the build sets it instead of following the store's settings.</summary>
    public static bool disableGiftingCheck;

    /// <summary>The highest price (in cents) of an ultra budget offer.</summary>
    public static int ultraBudgetMax = 99;

    /// <summary>The program's name.</summary>
    public static string GetName() => Application.productName;
}
