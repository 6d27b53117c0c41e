/*
 * Keeps one persistent component holding a web client ID, a Google sign-in configuration and a
 * user; Awake destroys later copies and keeps the first across scene loads.
 */
using UnityEngine;

public class GoogleSignInHandler : MonoBehaviour
{
    public string webClientId;

    private Google.GoogleSignInConfiguration configuration;
    public static GoogleSignInHandler Instance { get; private set; }

    public Google.GoogleSignInUser googleSignInUser;
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }
}
