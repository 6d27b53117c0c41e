using Firebase.Auth;
using UnityEngine;

public partial class FirebaseManager
{
    /// <summary>The signed-in cloud user, or null.</summary>
    public static FirebaseUser currentUser => FirebaseAuth.DefaultInstance.CurrentUser;

    /// <summary>The signed-in user's id; a guest's ("guest_" and the device's id) when nobody is signed in.</summary>
    public static string currentUserID => currentUser != null ? currentUser.UserId : "guest_" + SystemInfo.deviceUniqueIdentifier;

    /// <summary>Signs the cloud user out.</summary>
    public static void SignOut() => FirebaseAuth.DefaultInstance.SignOut();
}
