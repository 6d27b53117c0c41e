using System;
using Firebase.Functions;
using UnityEngine;

/// <summary>
/// Records what the player did with the game's Firebase functions.
/// </summary>
public static class GGDFirebaseTracker
{
    /// <summary>Records that the player accepted this text of the terms; accepted tells whether it was recorded.</summary>
    public static async void AcceptTermsTracker(string termsText, Action<bool> accepted)
    {
        try
        {
            await FirebaseFunctions.DefaultInstance.GetHttpsCallable("acceptTerms").CallAsync(new { text = termsText });
            accepted(true);
        }
        catch (FunctionsException e)
        {
            Debug.LogWarning($"[Terms] acceptance not recorded: {e.Message}");
            accepted(false);
        }
    }
}
