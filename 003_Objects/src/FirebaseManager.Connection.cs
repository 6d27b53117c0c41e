public partial class FirebaseManager
{
    /// <summary>True while a player is signed in to Firebase.</summary>
    public static bool isConnected => Firebase.Auth.FirebaseAuth.DefaultInstance.CurrentUser != null;

    /// <summary>Whether the offline explanation opens as a web link rather than a popup of its own.</summary>
    public static bool isWebLink;
}
