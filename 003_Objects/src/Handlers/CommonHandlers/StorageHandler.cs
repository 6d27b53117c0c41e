using UnityEngine;

namespace Handlers.CommonHandlers
{
    /// <summary>The player's stored settings, kept in the player prefs under these keys.</summary>
    public static class StorageHandler
    {
        public const string VOLUME_Master = "VOLUME_Master";
        public const string VOLUME_Music = "VOLUME_Music";
        public const string VOLUME_SFX = "VOLUME_SFX";
        public const string VOLUME_Voice = "VOLUME_Voice";

        public static float GetFloat(string key) => PlayerPrefs.GetFloat(key, 0f);

        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
    }
}
