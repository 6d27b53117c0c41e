/*
 * Keeps one persistent component that holds Firebase app, auth, user and token fields plus a Sign
 * in with Apple reference; Awake keeps the first instance's GameObject alive across scene loads.
 */
using UnityEngine;
using UnityEngine.SignInWithApple;

public class FirebaseMobileHandler : MonoBehaviour
{
    public static FirebaseMobileHandler Instance { get; private set; }
    public static bool IsWebGL = false;
    public static bool IsInitialized = false;

    private Firebase.FirebaseApp mainApp;
    private Firebase.FirebaseApp userApp;
    public Firebase.Auth.FirebaseAuth auth { get; private set; }
    private Firebase.Auth.FirebaseUser otherUser { get; set; }
    private static string authReference;
    private static string gameReference;

    private string IdToken;
    private string RefreshToken;
    public SignInWithApple signInWithApple;
    private void Awake()
    {
        // A later copy destroys its own GameObject and returns before touching Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
