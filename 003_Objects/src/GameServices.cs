using System;
using System.IO;
using System.Text;
using Firebase.Auth;
using Firebase.Functions;
using Objects;
using UnityEngine;

/// <summary>The game's services (sign-in, cloud functions, the save files' encryption) and their settings.</summary>
public partial class GameServices : Singleton<GameServices>
{
    /// <summary>The save files' encryption. No key ships with the game, so text is handed back as it was stored.</summary>
    public class SaveEncryptor
    {
        public string Decrypt(byte[] data) => Encoding.UTF8.GetString(data);
    }

    /// <summary>Counts the service calls made (to skip requests past a limit).</summary>
    public class SkipRequest
    {
        private int count;

        public int GetGameServicesCount() => count;

        public void SetGameServicesCount(int value) => count = value;
    }

    /// <summary>The network system's debug settings.</summary>
    public class NetworkSystem
    {
        /// <summary>Why the system last pinged, for its debug log.</summary>
        public UTools.PingType DebugPingType { get; private set; }

        public void SetDebugPingType(UTools.PingType type) => DebugPingType = type;
    }

    private const string OffensesKey = "offenses";

    private static readonly SkipRequest skipRequest = new();
    private static readonly NetworkSystem networkSystem = new();

    /// <summary>Whether the game runs as its role play edition (its own star art...); a setting, off by default.</summary>
    public static bool RolePlayEdition { get; set; }

    public static bool IsGGDRolePlay() => RolePlayEdition;

    public static SaveEncryptor Encryptor { get; } = new();

    public static FirebaseAuth FirebaseAuthNoonan() => FirebaseAuth.DefaultInstance;

    public static FirebaseFunctions FirebaseFunctionsGGDRRolePlay() => FirebaseFunctions.DefaultInstance;

    public static SkipRequest GetSkipRequest() => skipRequest;

    public static NetworkSystem GetNetworkSystem() => networkSystem;

    /// <summary>Erases the signed-in user's local data: with FILES, the user info file.</summary>
    public static void RemoveItemsFromFile(string[] keys, ERASER_OPTS options)
    {
        if (options == ERASER_OPTS.FILES && File.Exists(UserInfoPath.USER_INFO))
            File.Delete(UserInfoPath.USER_INFO);

        if (keys == null)
            return;

        foreach (string key in keys)
            PlayerPrefs.DeleteKey(key);
    }

    /// <summary>Clears the player's count of chat offenses.</summary>
    public static void ResetOffenses()
    {
        PlayerPrefs.SetInt(OffensesKey, 0);
        PlayerPrefs.Save();
    }

    /// <summary>Takes the splash screen (the scene's "SplashScreen" object) off.</summary>
    public static void HideSplashScreen()
    {
        GameObject splash = GameObject.Find("SplashScreen");
        if (splash != null)
            splash.SetActive(false);
    }

    /// <summary>
    /// Asks the cloud whether the account's name is unavailable; the callback gets the error (its ErrorCode 0
    /// when the name is fine).
    /// </summary>
    public static async void FirebaseOnErrorUnavailableName(string accountId, Action<RequestError> callback)
    {
        RequestError error;
        try
        {
            await FirebaseFunctionsGGDRRolePlay().GetHttpsCallable("CheckUnavailableName")
                .CallAsync(new System.Collections.Generic.Dictionary<string, object> { { "accountId", accountId } });
            error = new RequestError();
        }
        catch (Exception exception)
        {
            error = new RequestError { ErrorCode = (int)AUTH_ERRORS.YOU_OFFLINE, ExceptionDetail = exception.GetBaseException().Message };
        }

        callback?.Invoke(error);
    }
}
