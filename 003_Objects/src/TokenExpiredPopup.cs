using UnityEngine;

/// <summary>
/// The popup telling the player their session expired, naming the request that found it.
/// </summary>
public class TokenExpiredPopup : Singleton<TokenExpiredPopup>
{
    public void Show(string source, string method)
    {
        gameObject.SetActive(true);
        Debug.LogWarning($"[TokenExpiredPopup] session expired ({source}.{method})");
    }
}
