/*
 * Loads language files and serves their texts. TranslateResponse and LanguageObject hold the
 * server's language list. TranslationManager keeps one dictionary of display texts and one of
 * searchable texts, each keyed by file name without extension. It loads them from a bundled folder
 * under streaming assets, then from a downloaded folder under persistent data. TranslationHelper
 * components poll the manager each frame and write their key's text once it is Ready.
 * ChangeLocalization switches CurrentLanguage, downloads a language the server offers that is not
 * loaded yet, and clears every helper's Changed flag so that they translate again.
 */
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
    /// JsonUtility fills this from the reply body in HandleTranslateResponse, matching JSON keys to
    /// these field names, so renaming a field stops it being filled.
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
        public string checksum;
        public string languageKey;
        /// <summary>
        /// Keys LanguagesAvailable and, in DownloadLanguage, names the saved file. The file name
        /// becomes the Translations key, so a locale maps to the same key in both dictionaries.
        /// </summary>
        public string localeIso;
        public int updated;
        public string url;
        public bool enabled;
    }

    public class TranslateScriptableObject : ScriptableObject
    {
        /// <summary>
        /// Init reads this as the folder name under both roots, and uses "Translations" when it is
        /// empty or there are no settings.
        /// </summary>
        [SerializeField] public string TranslationDirectory;

        [SerializeField] public string GameID;
    }

    public partial class TranslationHelper : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI TextMPObject;

        [SerializeField] Text TextObject;

        [SerializeField] string TranslateKey;

        [SerializeField] bool ChangeOnAwake;

        [SerializeField] TextMeshPro Text3DObject;

        /// <summary>
        /// False means the label is due for a refresh. Translate sets it; SetChanged(false) and
        /// UpdateKey clear it. An empty key returns before it is set, so Update calls Translate
        /// again every frame.
        /// </summary>
        bool Changed;

        public string GetTranslateKey()
        {
            return TranslateKey;
        }

        public void SetTranslateKeyAndUpdate(string mewTranslateKey)
        {
            TranslateKey = mewTranslateKey;
            // Translates at once without waiting for Ready, so a manager that is not ready gives
            // the fallback text.
            Translate();
        }

        public void SetChanged(bool newChanged)
        {
            Changed = newChanged;
        }

        /// <summary>The label is translated on enable when it asks so (else the next Update does it, unless done already).</summary>
        public void OnEnable()
        {
            if (ChangeOnAwake) Translate();
        }

        /// <summary>A label due for a refresh is translated once the manager has its language.</summary>
        public void Update()
        {
            // With no manager at all the helper translates straight away with its fallback. With a
            // manager that is not Ready, for example while a new language downloads, the label
            // keeps its old text until the file loads.
            if (!Changed && (TranslationManager.Instance == null || TranslationManager.Instance.Ready)) Translate();
        }

        public void UpdateKey(string key)
        {
            // Unlike SetTranslateKeyAndUpdate this defers the work to the next Update that finds
            // the manager ready.
            TranslateKey = key;
            Changed = false;
        }

        public void Translate()
        {
            // An empty argument array makes Format return the text without formatting it.
            Translate(new string[0]);
        }

        /// <summary>The key's text (the game's localisation's when the manager has none) into the label, filled with the arguments.</summary>
        private void Translate(params string[] args)
        {
            if (string.IsNullOrEmpty(TranslateKey)) return;
            // Localization.Get runs on every call, even when the manager supplies the text,
            // because arguments are evaluated before Format.
            word = Velnodex.Translation.Translate.Format(TranslateKey, Localization.Get(TranslateKey), args);
            Changed = true;
        }
    }

    public class TranslationManager : MonoBehaviour
    {
        readonly string TranslationUrl;
        bool IsBetaTranslation;

        /// <summary>
        /// Set in Awake before Init, because SearchableTranslation reads its folders through
        /// Instance while Init loads. A second manager's Awake replaces the first.
        /// </summary>
        public static TranslationManager Instance;

        [SerializeField] Dictionary<string, Translation> Translations;
        [SerializeField] Dictionary<string, Translation> Searchables;
        /// <summary>
        /// Keyed by localeIso and empty until ParseLanguageListFile gets a successful reply.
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

        private void Awake()
        {
            Instance = this;
            Init();
        }

        /// <summary>Finds the translation folders (bundled and downloaded) and loads the languages found there.</summary>
        public void Init()
        {
            string directory = Settings != null && !string.IsNullOrEmpty(Settings.TranslationDirectory) ? Settings.TranslationDirectory : "Translations";
            // Bundled files come from streaming assets, and downloads go to persistent data, which
            // the app can write.
            localTranslateDirectory = System.IO.Path.Combine(Application.streamingAssetsPath, directory);
            localSearchableDirectory = System.IO.Path.Combine(localTranslateDirectory, "Searchable");
            remoteTranslateDirectory = System.IO.Path.Combine(Application.persistentDataPath, directory);
            remoteSearchableDirectory = System.IO.Path.Combine(remoteTranslateDirectory, "Searchable");
            Translations = new Dictionary<string, Translation>();
            Searchables = new Dictionary<string, Translation>();
            LanguagesAvailable = new Dictionary<string, LanguageObject>();
            if (string.IsNullOrEmpty(CurrentLanguage)) CurrentLanguage = "en";
            // Downloaded files load after bundled ones, so a downloaded "en.json" replaces the
            // bundled "en" entry through the indexer in LoadTranslationFile.
            LoadInLocalTranslations();
            LoadInRemoteTranslations();
            LoadInLocalSearchableTranslation();
            LoadInRemoteSearchableTranslation();
        }

        /// <summary>
        /// As an iterator, nothing runs until the caller enumerates it. The reload happens in three
        /// steps, and between them Searchables can still be empty. LanguagesAvailable is kept as it
        /// was.
        /// </summary>
        public IEnumerable ForceRefreshTranslations()
        {
            Translations.Clear();
            Searchables.Clear();
            LoadInLocalTranslations();
            LoadInRemoteTranslations();
            yield return null;
            LoadInLocalSearchableTranslation();
            LoadInRemoteSearchableTranslation();
            yield return null;
            // Passing true also finds inactive helpers, which pick up the refresh in their Update
            // once active.
            foreach (TranslationHelper helper in FindObjectsOfType<TranslationHelper>(true)) helper.SetChanged(false);
        }

        /// <summary>The languages the server offers (its enabled ones), by locale.</summary>
        public void ParseLanguageListFile(TranslateResponse res)
        {
            // A failed or unsuccessful reply leaves the previous list in place; a good one
            // replaces it entirely.
            if (res == null || !res.success || res.languages == null) return;
            LanguagesAvailable = new Dictionary<string, LanguageObject>();
            foreach (LanguageObject language in res.languages)
                if (language.enabled && !string.IsNullOrEmpty(language.localeIso)) LanguagesAvailable[language.localeIso] = language;
        }

        public bool Ready
        {
            // False until the current language's file has loaded, such as right after switching to
            // one still downloading.
            get { return Translations != null && CurrentLanguage != null && Translations.ContainsKey(CurrentLanguage); }
        }

        public void LoadInLocalTranslations() => LoadFolder(localTranslateDirectory, path => LoadTranslationFile(path));

        public void LoadInRemoteTranslations() => LoadFolder(remoteTranslateDirectory, path => LoadTranslationFile(path, true));

        public void LoadInLocalSearchableTranslation() => LoadFolder(localSearchableDirectory, path => LoadSearchableTranslationFile(path));

        public void LoadInRemoteSearchableTranslation() => LoadFolder(remoteSearchableDirectory, path => LoadSearchableTranslationFile(path, true));

        private static void LoadFolder(string folder, Action<string> load)
        {
            if (string.IsNullOrEmpty(folder) || !System.IO.Directory.Exists(folder)) return;
            // GetFiles is not recursive here, so the "Searchable" subfolder's files are not loaded
            // as display translations.
            string[] paths = System.IO.Directory.GetFiles(folder, "*.json");
            // Ordinal sorting fixes the load order, "de.json" before "en.json", whatever order the
            // file system gives.
            Array.Sort(paths, StringComparer.Ordinal);
            foreach (string path in paths) load(path);
        }

        private UnityWebRequestAsyncOperation StartRequest(string url, string requestMethod,
            Dictionary<string, object> data, int timeout)
        {
            var request = new UnityWebRequest(url, requestMethod) { downloadHandler = new DownloadHandlerBuffer(), timeout = timeout };
            if (data != null)
            {
                // A body is attached, as UTF-8 JSON, only when data is given; GET calls pass null.
                request.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(data))) { contentType = "application/json" };
            }
            return request.SendWebRequest();
        }

        private void HandleTranslateResponse(UnityWebRequestAsyncOperation webReqOp,
            Action<TranslateResponse> OnComplete)
        {
            webReqOp.completed += _ =>
            {
                // On failure only a warning is logged and OnComplete is never called, so callers
                // get no signal.
                if (webReqOp.webRequest.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogWarning("[Translation] The language list could not be fetched: " + webReqOp.webRequest.error);
                    return;
                }
                OnComplete?.Invoke(JsonUtility.FromJson<TranslateResponse>(webReqOp.webRequest.downloadHandler.text));
            };
        }

        private void HandleTranslateFile(UnityWebRequestAsyncOperation webReqOp, Action<byte[]> OnComplete)
        {
            webReqOp.completed += _ =>
            {
                if (webReqOp.webRequest.result != UnityWebRequest.Result.Success)
                {
                    Debug.LogWarning("[Translation] A language could not be downloaded: " + webReqOp.webRequest.error);
                    return;
                }
                OnComplete?.Invoke(webReqOp.webRequest.downloadHandler.data);
            };
        }

        /// <summary>Downloads the language's file into the downloaded translations' folder, then loads it.</summary>
        public void DownloadLanguage(string url, string language)
        {
            // Times out after 30 seconds. On failure CurrentLanguage stays set and Ready stays
            // false, so helpers keep their current text.
            HandleTranslateFile(StartRequest(url, UnityWebRequest.kHttpVerbGET, null, 30), bytes =>
            {
                System.IO.Directory.CreateDirectory(remoteTranslateDirectory);
                // Naming the file after the language lets LoadTranslationFile recover the same key
                // from the path, replacing any earlier download.
                string path = System.IO.Path.Combine(remoteTranslateDirectory, language + ".json");
                System.IO.File.WriteAllBytes(path, bytes);
                LoadTranslationFile(path, true);
            });
        }

        public void LoadTranslationFile(string path, bool remote = false)
        {
            var translation = new Translation(System.IO.Path.GetFileNameWithoutExtension(path), remote);
            // An invalid file is dropped without touching the dictionary, so a bad download leaves
            // the bundled language loaded earlier in use.
            if (translation.Valid) Translations[translation.Language] = translation;
        }

        public void LoadSearchableTranslationFile(string path, bool remote = false)
        {
            var translation = new SearchableTranslation(System.IO.Path.GetFileNameWithoutExtension(path), remote);
            if (translation.Valid) Searchables[translation.Language] = translation;
        }

        public List<string> GetAvailableTranslationStringList()
        {
            var names = new List<string>();
            foreach (LanguageObject language in GetAvailableTranslationLanguageList()) names.Add(language.languageKey);
            return names;
        }

        public List<string> GetAvailableTranslationLocaleList()
        {
            var locales = new List<string>();
            foreach (LanguageObject language in GetAvailableTranslationLanguageList()) locales.Add(language.localeIso);
            return locales;
        }

        /// <summary>The languages the server offers, else those loaded here.</summary>
        public List<LanguageObject> GetAvailableTranslationLanguageList()
        {
            // The server list wins when it has entries. Otherwise each loaded language becomes an
            // entry whose name and locale are both its key, so ChangeLocalization's index refers
            // to whichever list is returned.
            if (LanguagesAvailable != null && LanguagesAvailable.Count > 0) return new List<LanguageObject>(LanguagesAvailable.Values);
            var loaded = new List<LanguageObject>();
            if (Translations != null)
                foreach (string language in Translations.Keys) loaded.Add(new LanguageObject { languageKey = language, localeIso = language, enabled = true });
            return loaded;
        }

        public int GetCurrentLanguageIndex() => 0;

        public string GetTranslation(string key)
        {
            return GetTranslation(key, key);
        }

        public string GetTranslation(string key, string fallback)
        {
            string text = Translations != null && CurrentLanguage != null && Translations.TryGetValue(CurrentLanguage, out Translation translation)
                ? translation.GetTranslation(key) : null;
            // When no text comes back, as with a missing language or key, DebugTranslation logs
            // the pair before the fallback is used.
            if (text == null && DebugTranslation) Debug.LogWarning($"[Translation] No {CurrentLanguage} text for {key}");
            return text ?? fallback;
        }

        public string GetTranslationFormat(string key, params string[] args)
        {
            return GetTranslationFormat(key, key, args);
        }

        public string GetTranslationFormat(string key, string fallback, params string[] args)
        {
            string text = GetTranslation(key, fallback);
            return args == null || args.Length == 0 || text == null ? text : string.Format(text, args);
        }

        public string GetSearchableTranslation(string key)
        {
            return GetSearchableTranslation(key, key);
        }

        public string GetSearchableTranslation(string key, string fallback)
        {
            string text = Searchables != null && CurrentLanguage != null && Searchables.TryGetValue(CurrentLanguage, out Translation translation)
                ? translation.GetSearchableTranslation(key) : null;
            // No debug warning here, unlike GetTranslation.
            return text ?? fallback;
        }

        public string[] MatchSearchable(string key)
        {
            var matches = new List<string>();
            if (string.IsNullOrEmpty(key) || Searchables == null || CurrentLanguage == null || !Searchables.TryGetValue(CurrentLanguage, out Translation translation))
                return matches.ToArray();
            // The query is first looked up as a searchable key, falling back to itself, then loses
            // its accents and is lowercased, so "Café" searches for "cafe".
            string search = Velnodex.Translation.Translate.Searchable(key, key).ToLowerInvariant();
            // Keys and Values are paired by index, and the loop stops at the shorter list;
            // matching keys, not texts, are returned.
            for (int i = 0; i < translation.Keys.Count && i < translation.Values.Count; i++)
                if (translation.Values[i] != null && translation.Values[i].ToLowerInvariant().Contains(search)) matches.Add(translation.Keys[i]);
            return matches.ToArray();
        }

        public static string SHA512(byte[] bytes)
        {
            using var sha = System.Security.Cryptography.SHA512.Create();
            // Gives 128 lowercase hex characters for the 64-byte hash, with BitConverter's dashes
            // removed.
            return BitConverter.ToString(sha.ComputeHash(bytes)).Replace("-", "").ToLowerInvariant();
        }

        public void ChangeLocalization(int language, Action callback = null)
        {
            List<string> locales = GetAvailableTranslationLocaleList();
            // An index outside the available list is ignored, and the callback is not called.
            if (language >= 0 && language < locales.Count) ChangeLocalization(locales[language], callback);
        }

        /// <summary>Makes the language current (downloading it when the server offers it and it isn't here) and refreshes the labels.</summary>
        public void ChangeLocalization(string languageISO, Action callback = null)
        {
            // Set before any download, so Ready stays false until the file loads. Helpers are
            // cleared at once but wait for Ready, and the callback runs without waiting for the
            // download.
            CurrentLanguage = languageISO;
            if (!Translations.ContainsKey(languageISO) && LanguagesAvailable.TryGetValue(languageISO, out LanguageObject language) && !string.IsNullOrEmpty(language.url))
                DownloadLanguage(language.url, languageISO);
            foreach (TranslationHelper helper in FindObjectsOfType<TranslationHelper>(true)) helper.SetChanged(false);
            callback?.Invoke();
        }
    }
}
