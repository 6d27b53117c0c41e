// Stand-in for Firebase Auth: the sign-in service is not rebuilt; nobody is signed in on this machine.
namespace Firebase.Auth
{
    public sealed class FirebaseUser
    {
        public string Email { get; }
    }

    public sealed class FirebaseAuth
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser => null;
    }
}
