/// <summary>
/// The game's Firebase services: the email sign-in (auth manager) and the account backend that
/// registers its users.
/// </summary>
public partial class FirebaseManager
{
    public static FirebaseManager Instance { get; } = new FirebaseManager();

    public readonly BRARATOFirebaseAuthManager BRARATOFirebaseAuthManager = new BRARATOFirebaseAuthManager();

    public readonly BRARATOBackendManager BRARATOBackendManager = new BRARATOBackendManager();
}
