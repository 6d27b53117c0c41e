using System;
using System.Collections;

/// <summary>
/// The player's account with the platform's social service (its name and id), and the silent
/// sign-in that the login scene starts with: the account saved on this device signs in as it is.
/// </summary>
public static class SocialWrapper
{
    /// <summary>One value of the account.</summary>
    public class AccountValue
    {
        public string Value;
    }

    public class Account
    {
        public readonly AccountValue UserName = new AccountValue();
        public readonly AccountValue UserId = new AccountValue();
        public bool IsSignedIn;
    }

    public static readonly Account Account_ = new Account();

    /// <summary>Signs the saved account in on the next frame, then runs onSignedIn.</summary>
    public static IEnumerator OnSignInSilently(Action onSignedIn)
    {
        yield return null;
        Account_.IsSignedIn = !string.IsNullOrEmpty(Account_.UserId.Value);
        onSignedIn?.Invoke();
    }
}
