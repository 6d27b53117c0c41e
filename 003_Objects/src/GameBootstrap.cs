using Firebase.Auth;

/// <summary>
/// What the game set up at its start: the signed-in user, the player's unlock status (the token
/// the friend invites are sent with, and whether it is locked), and the texts.
/// </summary>
public class GameBootstrap
{
    /// <summary>The player's unlock status.</summary>
    public class UnlockStatus
    {
        /// <summary>Set while the status may not be used (a refresh runs).</summary>
        public bool isLocked;

        /// <summary>The unlock token the friend calls are sent with.</summary>
        public string token = string.Empty;
    }

    /// <summary>The game's texts by key, in the current language (the key itself when it has none).</summary>
    public class TranslationTable
    {
        public string this[string key] => Managers.LocalizationManager.Ins.GetEntry(key, key);
    }

    /// <summary>The game's localisation: its texts.</summary>
    public class LocalizationData
    {
        public TranslationTable translations { get; } = new TranslationTable();
    }

    /// <summary>The one instance.</summary>
    public static GameBootstrap Instance { get; } = new GameBootstrap();

    /// <summary>The player's unlock status.</summary>
    public static UnlockStatus status { get; } = new UnlockStatus();

    /// <summary>The signed-in user (none before sign-in).</summary>
    public static FirebaseUser currentFirebaseUser => FirebaseAuth.DefaultInstance.CurrentUser;

    /// <summary>The game's localisation.</summary>
    public LocalizationData localization { get; } = new LocalizationData();
}

/// <summary>The friend the next unlock refresh is for.</summary>
public static class UnlockController
{
    public static string FriendId;
}

/// <summary>An unlock refresh: the player's token and the friends it targets.</summary>
[System.Serializable]
public class RefreshUnlocksPayload
{
    public string unlockToken;
    public string[] targets;
}
