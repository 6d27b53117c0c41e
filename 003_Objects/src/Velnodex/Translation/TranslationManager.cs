using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Security.Cryptography;
using UnityEngine.Networking;
using TMPro;
using UnityEngine.UI;

namespace Velnodex.Translation
{
    /// <summary>
    /// Server reply listing the languages that can be downloaded.
    /// </summary>
    [Serializable]
    public class TranslateResponse
    {
        public bool success;
        public LanguageObject[] languages;
    }

    [Serializable]
    public partial class LanguageObject
    {
        /// <summary>
        /// Can be compared with the SHA512 string of a downloaded file.
        /// </summary>
        public string checksum;
        public string languageKey;
        public string localeIso;
        public int updated;
        public string url;
        public bool enabled;
    }

    /// <summary>
    /// Asset holding per-game settings: where translation files live and which game the server
    /// serves.
    /// </summary>
    public class TranslateScriptableObject : ScriptableObject
    {
        [SerializeField] public string TranslationDirectory;

        [SerializeField] public string GameID;
    }

    /// <summary>
    /// Fills whichever TextMeshPro or legacy Text label is assigned with the text for TranslateKey.
    /// </summary>
    public partial class TranslationHelper : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI TextMPObject;

        [SerializeField] Text TextObject;

        [SerializeField] string TranslateKey;

        [SerializeField] bool ChangeOnAwake;

        [SerializeField] TextMeshPro Text3DObject;

        /// <summary>
        /// Set through SetChanged; it lets callers mark the label as already refreshed or due for
        /// refresh.
        /// </summary>
        bool Changed;

        public string GetTranslateKey()
        {
            return default(string);
        }

        public void SetTranslateKeyAndUpdate(string mewTranslateKey)
        {
        }

        public void SetChanged(bool newChanged)
        {
        }

        public void OnEnable()
        {
        }

        public void Update()
        {
        }

        public void UpdateKey(string key)
        {
        }

        public void Translate()
        {
        }

        private void Translate(params string[] args)
        {
        }
    }

    /// <summary>
    /// Holds the loaded languages and the active one, and serves text lookups by key.
    /// </summary>
    public class TranslationManager : MonoBehaviour
    {
        readonly string TranslationUrl;
        bool IsBetaTranslation;

        /// <summary>
        /// Static so helpers and Translate can reach the manager without a scene reference.
        /// </summary>
        public static TranslationManager Instance;

        /// <summary>
        /// Keyed by language; Searchables mirrors this for the search texts.
        /// </summary>
        [SerializeField] Dictionary<string, Translation> Translations;
        [SerializeField] Dictionary<string, Translation> Searchables;
        /// <summary>
        /// Filled from a TranslateResponse, keyed per language entry.
        /// </summary>
        Dictionary<string, LanguageObject> LanguagesAvailable;

        [SerializeField] public string CurrentLanguage;
        [SerializeField] public TranslateScriptableObject Settings;
        [SerializeField] public bool IsSubmodule;
        [SerializeField] public bool DebugTranslation;

        public string localTranslateDirectory;

        public string localSearchableDirectory;

        public string remoteTranslateDirectory;

        public string remoteSearchableDirectory;

        private void Awake() { }

        public void Init() { }

        /// <summary>
        /// IEnumerable, so the refresh is meant to run as a coroutine across frames.
        /// </summary>
        public IEnumerable ForceRefreshTranslations()
        {
            return default(IEnumerable);
        }

        public void ParseLanguageListFile(TranslateResponse res) { }

        public bool Ready
        {
            get { return default(bool); }
        }

        public void LoadInLocalTranslations() { }

        public void LoadInRemoteTranslations() { }

        public void LoadInLocalSearchableTranslation() { }

        public void LoadInRemoteSearchableTranslation() { }

        /// <summary>
        /// Timeout is passed through to the web request; data is the request payload.
        /// </summary>
        private UnityWebRequestAsyncOperation StartRequest(string url, string requestMethod,
            Dictionary<string, object> data, int timeout)
        {
            return default(UnityWebRequestAsyncOperation);
        }

        private void HandleTranslateResponse(UnityWebRequestAsyncOperation webReqOp,
            Action<TranslateResponse> OnComplete)
        { }

        private void HandleTranslateFile(UnityWebRequestAsyncOperation webReqOp, Action<byte[]> OnComplete) { }

        public void DownloadLanguage(string url, string language) { }

        /// <summary>
        /// When remote is true, the path points at a downloaded file rather than a bundled one.
        /// </summary>
        public void LoadTranslationFile(string path, bool remote = false) { }

        public void LoadSearchableTranslationFile(string path, bool remote = false) { }

        public List<string> GetAvailableTranslationStringList()
        {
            return default(List<string>);
        }

        public List<string> GetAvailableTranslationLocaleList()
        {
            return default(List<string>);
        }

        public List<LanguageObject> GetAvailableTranslationLanguageList()
        {
            return default(List<LanguageObject>);
        }

        /// <summary>
        /// Index into the list from GetAvailableTranslationStringList, which
        /// ChangeLocalization(int) also takes.
        /// </summary>
        public int GetCurrentLanguageIndex() => 0;

        /// <summary>
        /// Overloads with fallback return it in place of a missing key.
        /// </summary>
        public string GetTranslation(string key)
        {
            return null;
        }

        public string GetTranslation(string key, string fallback)
        {
            return default(string);
        }

        public string GetTranslationFormat(string key, params string[] args)
        {
            return default(string);
        }

        public string GetTranslationFormat(string key, string fallback, params string[] args)
        {
            return default(string);
        }

        public string GetSearchableTranslation(string key)
        {
            return null;
        }

        public string GetSearchableTranslation(string key, string fallback)
        {
            return default(string);
        }

        /// <summary>
        /// Returns every match for the search key, so the result may hold several entries.
        /// </summary>
        public string[] MatchSearchable(string key)
        {
            return default(string[]);
        }

        /// <summary>
        /// Hash of raw file bytes, returned as a string.
        /// </summary>
        public static string SHA512(byte[] bytes)
        {
            return default(string);
        }

        /// <summary>
        /// The callback is optional and may be null.
        /// </summary>
        public void ChangeLocalization(int language, Action callback = null) { }

        public void ChangeLocalization(string languageISO, Action callback = null) { }
    }
}
