using System;

/// <summary>
/// The game's Firebase projects: the staging and production apps (their ids are settings,
/// FIREBASE_STAGING_APP_ID and FIREBASE_PRODUCTION_APP_ID).
/// </summary>
public partial class FirebaseManager
{
    /// <summary>A Firebase project's app.</summary>
    public class FirebaseProject
    {
        public string AppId;
    }

    /// <summary>The game's two Firebase projects.</summary>
    public class FirebaseElements
    {
        public readonly FirebaseProject Staging = new FirebaseProject { AppId = Environment.GetEnvironmentVariable("FIREBASE_STAGING_APP_ID") ?? "staging" };
        public readonly FirebaseProject Production = new FirebaseProject { AppId = Environment.GetEnvironmentVariable("FIREBASE_PRODUCTION_APP_ID") ?? "production" };
    }

    public static FirebaseElements Elements { get; } = new FirebaseElements();
}
