/*
 * Screens player names and chat text against blocked-word lists and loads regex profanity
 * patterns. On Awake the singleton survives scene loads and starts asynchronous requests: a
 * pattern file from the web, and two word lists read locally under their key names and, unless
 * skipped (always on mobile), downloaded again. Each completed request stores its raw text in
 * PlayerPrefs under its key and appends its non-blank lines to the matching list, so the lists
 * fill in the order requests finish and may still be empty when the first check runs.
 * ContainsUBLWords, reached from the nickname and chat entry points, matches words against UblList
 * entries as regexes; CensorString rewrites matches of both lists.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using Newtonsoft.Json;

public partial class ProfanityHandler : Singleton<ProfanityHandler>
{
    /// <summary>
    /// Each response is split into lines: pattern-file lines are compiled as regexes, and the other
    /// two files' lines are appended to UblList and UblChineseList.
    /// </summary>
    private readonly String ProfanityPatternsUrl = "https://raw.githubusercontent.com/LDNOOBW/naughty-words-js/refs/heads/master/patterns.txt";
    private readonly String UblUrl = "https://lists.example/blocked/BlockedWordsList.txt";
    private readonly String UblChineseUrl = "https://lists.example/blocked/BlockedWordsList_Cn.txt";

    /// <summary>
    /// Maps digits and symbols to the letters they imitate, used by NormalizeSubstitutions; "n1c3"
    /// becomes "nice".
    /// </summary>
    private readonly Dictionary<char, char> CharacterSubstitutions = new Dictionary<char, char>
    {
        {'1','i'},
        {'2','z'},
        {'3','e'},
        {'4','a'},
        {'5','s'},
        {'6','g'},
        {'7','j'},
        {'8','b'},
        {'9','q'},
        {'0','o'},
        {'$','s'},
        {'@','a'},
        {'!','i'},
        {'-','_'},
    };
    
    /// <summary>
    /// Lines from the blocked-word files, each used directly as a regex pattern. Local and
    /// downloaded copies are both appended, and AddRange keeps repeated entries.
    /// </summary>
    private readonly List<string> UblList = new();
    private readonly List<string> UblChineseList = new();
    /// <summary>
    /// Filled by LoadRegexPatterns; only IsWordProfane reads it.
    /// </summary>
    private readonly List<Regex> compiledProfanityPatterns = new();

    [SerializeField]
    private bool skipDownload = false;
    [SerializeField]
    private bool logPattern = false;

    protected override void Awake()
    {
        base.Awake();

        // Keeps the loaded lists alive across scene loads.
        DontDestroyOnLoad(gameObject);

        SetProfanityLists();
    }

    private void SetProfanityLists()
    {
        if (Application.isMobilePlatform)
        {
            skipDownload = true;
        }

        // The pattern file is requested regardless of skipDownload.
        UnityWebRequestAsyncOperation request = StartRequest(ProfanityPatternsUrl, "GET", null, 15);
        request.completed += delegate (AsyncOperation ao)
        {
            HandleFile(request, delegate (byte[] res)
            {
                if (res == null || res.Length == 0)
                {
                    // A failed or empty download clears the stored copy and falls back to a local
                    // copy under the same key, loaded as patterns.
                    PlayerPrefs.SetString("ProfanityPatterns", "");
                    LoadLocalListAndStore("ProfanityPatterns", false, false, true);
                }
                else
                {
                    string text = Encoding.UTF8.GetString(res);
                    PlayerPrefs.SetString("ProfanityPatterns", text);
                    List<string> patterns = new List<string>(
                       text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                  .Where(p => !string.IsNullOrWhiteSpace(p))
                    );

                    LoadRegexPatterns(patterns);           
                }
            });
        };

        // Local copies load first, but since all requests are asynchronous the lists grow in
        // whatever order they complete.
        LoadLocalListAndStore("BlockedWordsList", true, false, false);
        LoadLocalListAndStore("BlockedWordsList_Cn", false, true, false);
        if (!skipDownload)
        {
            DownloadAndStoreList("BlockedWordsList", UblUrl, true, false, false);
            DownloadAndStoreList("BlockedWordsList_Cn", UblChineseUrl, false, true, false);
        }
    }
    /// <summary>
    /// Requests a URL equal to the key itself with method "file"; only a successful, non-empty
    /// response is stored and split.
    /// </summary>
    private void LoadLocalListAndStore(string key, bool addToUBL, bool addToChineseUBL, bool addToProfanityPatterns)
    {
        UnityWebRequestAsyncOperation request = StartRequest(key, "file", null, 10);
        request.completed += delegate (AsyncOperation ao)
        {
            HandleFile(request, delegate (byte[] res)
            {
                if (res == null || res.Length == 0)
                {
                    // Unlike the download path, a failed local read leaves the stored PlayerPrefs
                    // value as it was.
                    return;
                }

                string text = Encoding.UTF8.GetString(res);
                PlayerPrefs.SetString(key, text);

                if (addToProfanityPatterns)
                {
                   List<string> patterns = new List<string>(
                        text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                     .Where(p => !string.IsNullOrWhiteSpace(p))
                    );

                    LoadRegexPatterns(patterns);
                }
                if (addToUBL)
                {
                    string[] words = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                 .Where(line => !string.IsNullOrWhiteSpace(line))
                                 .ToArray();
                    UblList.AddRange(words);
                }
                if(addToChineseUBL)
                {
                    string[] words = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                 .Where(line => !string.IsNullOrWhiteSpace(line))
                                 .ToArray();
                    UblChineseList.AddRange(words);
                }
            });
        };
    }

    private void DownloadAndStoreList(string key, string url, bool addToUBL, bool addToChineseUBL, bool addToProfanityPatterns)
    {
        UnityWebRequestAsyncOperation request = StartRequest(url, "GET", null, 15);
        request.completed += delegate (AsyncOperation ao)
        {
            HandleFile(request, delegate (byte[] res)
            {
                if (res == null || res.Length == 0)
                {
                    // A failed or empty download clears the stored text but keeps entries already
                    // in the lists.
                    PlayerPrefs.SetString(key, "");
                }
                else
                {
                    string text = Encoding.UTF8.GetString(res);
                    PlayerPrefs.SetString(key, text);

                    if(addToProfanityPatterns)
                    {
                        List<string> patterns = new List<string>(
                           text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                      .Where(p => !string.IsNullOrWhiteSpace(p))
                        );

                        LoadRegexPatterns(patterns);
                    }
                    if (addToUBL)
                    {
                        string[] words = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                     .Where(line => !string.IsNullOrWhiteSpace(line))
                                     .ToArray();
                        UblList.AddRange(words);
                    }
                    if (addToChineseUBL)
                    {
                        string[] words = text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None)
                                     .Where(line => !string.IsNullOrWhiteSpace(line))
                                     .ToArray();
                        UblChineseList.AddRange(words);
                    }
                }
            });
        };
    }

    /// <summary>
    /// Each line is trimmed, a leading ! is removed, a few fixed rewrites are applied,
    /// RegexUtil.PythonToJuceRegex converts the result, and it is compiled case-insensitive. Lines
    /// that fail to compile are skipped, so validCount counts only compiled patterns.
    /// </summary>
    private void LoadRegexPatterns(List<string> patterns)
    {
        int validCount = 0;

        foreach (var entry in patterns)
        {
            try
            {
                string pattern = entry.Trim();
                bool isNegative = pattern.StartsWith("!");
                if (isNegative)
                {
                    pattern = pattern.Substring(1).Trim();
                }

                // Every $ becomes a literal dollar sign before the boundary rewrites that follow.
                string pythonPattern = pattern.Replace("$", @"\$");
                pythonPattern = pythonPattern.Replace(@"(?u)\b", @"\b");
                pythonPattern = pythonPattern.Replace(@"(?u)\b", @"\b").Replace(@"$1\b", @"\b");
                pythonPattern = pythonPattern.Replace(@"|\b/\b|", @"|/|");

                pythonPattern = RegexUtil.PythonToJuceRegex(pythonPattern);

                try
                {
                    Regex regex = new Regex(pythonPattern, RegexOptions.IgnoreCase);
                    // Warns on the 300th, 600th, ... successful pattern, counting the current one.
                    if ((validCount + 1) % 300 == 0)
                    {
                        Debug.LogWarning("ProfanityList: Is this regex too intensive: " + pythonPattern);
                    }
                    compiledProfanityPatterns.Add(regex);
                    validCount++;
                }
                catch (ArgumentException e)
                {
                    if (logPattern)
                    {
                        Debug.LogWarning("ProfanityList: Invalid regex pattern: " + entry + "\nError: " + e.Message);
                    }
                }
            }
            catch (ArgumentException e)
            {
                // An ArgumentException raised before compilation is always logged, whatever
                // logPattern says.
                Debug.LogError("ProfanityList: Skipping invalid regex pattern: " + entry + "\nError: " + e.Message);
            }
        }
        Debug.Log("ProfanityList: Profanity list has " + validCount + " regex patterns");
    }

    /// <summary>
    /// Always uses a buffered download handler; when data is given it is serialized to JSON and
    /// sent as the body with a JSON content type. The timeout is in seconds, and callers attach to
    /// the returned operation's completed event.
    /// </summary>
    private UnityWebRequestAsyncOperation StartRequest(string url, string requestMethod, Dictionary<string, object> data, int timeout)
    {
        var jsonData = data != null ? JsonConvert.SerializeObject(data) : null;
        Debug.LogFormat("URL: {0}", new object[]
        {
                url
        });
        UnityWebRequest unityWebRequest;
        if (jsonData != null)
        {
            unityWebRequest = new UnityWebRequest(url, requestMethod);
            unityWebRequest.downloadHandler = new DownloadHandlerBuffer();
            byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
            unityWebRequest.uploadHandler = new UploadHandlerRaw(bytes);
            unityWebRequest.uploadHandler.contentType = "application/json";
        }
        else
        {
            unityWebRequest = new UnityWebRequest(url, requestMethod);
            unityWebRequest.downloadHandler = new DownloadHandlerBuffer();
        }
        unityWebRequest.timeout = timeout;
        return unityWebRequest.SendWebRequest();
    }

    /// <summary>
    /// Passes the response bytes on success and null for any other result, so every callback checks
    /// for null or empty.
    /// </summary>
    private void HandleFile(UnityWebRequestAsyncOperation webReqOp, Action<byte[]> OnComplete)
    {
        UnityWebRequest request = webReqOp.webRequest;
        if (request.result == UnityWebRequest.Result.Success)
        {
            OnComplete(request.downloadHandler.data);
        }
        else
        {
            OnComplete(null);
        }
    }



    // Checks if a player nickname contains profanity, and replaces it if it does.
    public void CheckNicknameForProfanity(TMP_InputField playerName, string customLanguageIndex = "")
    {
        if (playerName == null)
        {
            return;
        }

        // Only the check uses the trimmed text; the field is left as it is when clean.
        string playerNameText = playerName.text.Trim();

        if (ContainsProfanity(playerNameText, customLanguageIndex))
        {
            playerName.text = GenerateNewNickname();
        }
    }

    /// <summary>
    /// Null passes through; a clean name is returned untrimmed, a flagged one is replaced by a
    /// generated name.
    /// </summary>
    public string CheckNicknameForProfanity(string playerName, string customLanguageIndex = "")
    {
        if (playerName == null)
        {
            return playerName;
        }

        string playerNameText = playerName.Trim();

        if (ContainsProfanity(playerNameText, customLanguageIndex))
        {
           return GenerateNewNickname();
        }

        return playerName;
    }

    // RNG player nickname generator. 
    private string GenerateNewNickname()
    {
        // The adjective and noun messages are joined with a single space.
        string adjective = PolishedTextSaid.instance.GetMessage("Nickname_Adjectives");
        string noun = PolishedTextSaid.instance.GetMessage("Nickname_Nouns");
        string tempName = adjective + " " + noun;
        // If the generated name is itself blocked, a "PlayerN" name with N from 0 to 998 is used.
        // Names of exactly that form pass ContainsUBLWords.
        if (ContainsUBLWords(tempName))
        {
            return $"Player{UnityEngine.Random.Range(0, 999)}";
        }
        return tempName;
    }

    // Used for censoring a chatbox message in the event profanity is detected within it.
    public string CensorString(string message)
    {
        // Each entry acts as a case-insensitive regex and every match is replaced by
        // ReplaceMatch's result. Unlike ContainsUBLWords, no character substitution is applied and
        // the Chinese list is used too.
        for (int i = 0; i < UblList.Count; i++)
        {
            message = Regex.Replace(message, UblList[i], ReplaceMatch, RegexOptions.IgnoreCase);
        }
        for (int i = 0; i < UblChineseList.Count; i++)
        {
            message = Regex.Replace(message, UblChineseList[i], ReplaceMatch, RegexOptions.IgnoreCase);
        }
        return message;
    }

    
    public string CensorMessageIfContainsBlockedWord(string message)
    {
        // "SkipNameScan" is one of the screened keys, so text is censored only after a match is
        // found.
        return !ContainsUBLWords(message, "SkipNameScan") ? message : CensorString(message);
    }

    /**
    * Checks whether or not a message contains profanity.
    * @param {String}:   The string to be checked.
    */
    public bool ContainsProfanity(string text, string customLanguageIndex = "")
    {
        return ContainsUBLWords(text, customLanguageIndex);
    }

    /**
     * Determines if the provided text contains any words matching the Ultimate Blocked List.
     * Converts characters using substitutions list (as necessary) and then performs a regex search.
     *
     * @param {string} text - The string to be checked for profanity.
     * @param {string} customLanguageIndex - Index for UI localization strings; used to determine the language-specific Ultimate Blocked List.
     * @returns {boolean} - Returns `true` if the text contains profanity; otherwise, `false`.
     */
    public bool ContainsUBLWords(string text, string customLanguageIndex = "")
    {
        // Text that is exactly a generated fallback name ("Player" plus digits) is always accepted.
        if (Regex.IsMatch(text, @"^Player\d+$"))
        {
            return false;
        }

        // Only these keys, and the default empty string, are screened. Any other key, including the
        // Chinese keys, returns false without checking.
        if (string.IsNullOrEmpty(customLanguageIndex) ||
            customLanguageIndex == "SkipNameScan" || 
            customLanguageIndex == "name" ||
            customLanguageIndex == "English" ||
            customLanguageIndex == "en" ||
            customLanguageIndex == "da" || 
            customLanguageIndex == "nl" ||
            customLanguageIndex == "fr" ||
            customLanguageIndex == "de" ||
            customLanguageIndex == "id" ||
            customLanguageIndex == "it" ||
            customLanguageIndex == "ja" ||
            customLanguageIndex == "ko" ||
            customLanguageIndex == "pl_pl" ||
            customLanguageIndex == "pt" ||
            customLanguageIndex == "pt_br" ||
            customLanguageIndex == "ro" ||
            customLanguageIndex == "ru" ||
            customLanguageIndex == "sv" ||
            customLanguageIndex == "es" ||
            customLanguageIndex == "th" ||
            customLanguageIndex == "tr" ||
            customLanguageIndex == "uk" ||
            customLanguageIndex == "vi"
        )
        {
            // Each space-separated word is substituted and matched alone, and the substituted
            // words are joined without spaces into collectiveMessage so text spaced apart is still
            // caught; "n 1 c e" gives words n, i, c, e and the collective "nice".
            string lowercaseMessage = text.ToLower();
            string collectiveMessage = "";
            bool foundProfanity = false;

            // Check collective words
            string[] words = lowercaseMessage.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                string currentWord = ReplaceSpecialCharactersWithLetters(words[i]);
                collectiveMessage += currentWord;

                for (int j = 0; j < UblList.Count; j++)
                {
                    // List entries get the same substitution before use as patterns, so a digit in
                    // an entry turns into its letter as well.
                    string profanityString = ReplaceSpecialCharactersWithLetters(UblList[j]);
                    if (Regex.IsMatch(currentWord, profanityString, RegexOptions.IgnoreCase))
                    {
                        // The first per-word match ends the check at once.
                        return true;
                    }
                }
            }

            // Check collective message
            for (int j = 0; j < UblList.Count; j++)
            {
                string profanityString = ReplaceSpecialCharactersWithLetters(UblList[j]);
                // Reached only when no single word matched.
                if (Regex.IsMatch(collectiveMessage, profanityString, RegexOptions.IgnoreCase))
                {
                    foundProfanity = true;
                    break;
                }
            }

            return foundProfanity;
        }
        return false;
    }

    /// <summary>
    /// Lowercases, then swaps each character listed in CharacterSubstitutions; null or empty input
    /// comes back unchanged.
    /// </summary>
    private string NormalizeSubstitutions(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return word;
        }

        string normalized = NormalizeText(word);
        if (string.IsNullOrEmpty(normalized))
        {
            return word;
        }

        char[] chars = normalized.ToCharArray();
        bool changed = false;

        for (int i = 0; i < chars.Length; i++)
        {
            if (CharacterSubstitutions.TryGetValue(chars[i], out char replacement))
            {
                chars[i] = replacement;
                changed = true;
            }
        }

        return changed ? new string(chars) : normalized;
    }

    private string NormalizeText(string word)
    {
        if (string.IsNullOrEmpty(word))
        {
            return word;
        }

        return word.ToLowerInvariant();
    }

    /// <summary>
    /// Returns false at once when the cache holds the lowercased word; only clean words are added,
    /// so profane ones are rechecked on each call. It matches the lowercased word against
    /// UblList[1], so at least two entries must be loaded, then tests every compiled pattern
    /// against up to four distinct forms: lowercased, substituted, URL-replaced and cleaned,
    /// stopping at the first hit.
    /// </summary>
    private bool IsWordProfane(string word, HashSet<string> cache)
    {
        if (string.IsNullOrEmpty(word))
        {
            return false;
        }

        const string urlToEmailReplacement = "UrlXemail";

        string normalized = NormalizeText(word);
        if (string.IsNullOrEmpty(normalized))
        {
            return false;
        }
        if (cache != null && cache.Contains(normalized))
        {
            return false;
        }

        string substitutionNormalized = NormalizeSubstitutions(word);
        string urlNormalized = RegexUtil.ReplaceWithJava(substitutionNormalized, RegexUtil.URL_REGEX, urlToEmailReplacement);
        // Lowercases an X that starts a word.
        urlNormalized = RegexUtil.ReplaceWithJava(urlNormalized, "\\bX", "x");

        string cleanedNormalized = RegexUtil.ReplaceWithJava(substitutionNormalized, RegexUtil.CLEAN_REGEX, string.Empty);

        List<string> candidates = new List<string>();
        AddCandidate(candidates, normalized);
        AddCandidate(candidates, substitutionNormalized);
        AddCandidate(candidates, urlNormalized);
        AddCandidate(candidates, cleanedNormalized);

        bool profane = Regex.IsMatch(normalized, UblList[1], RegexOptions.IgnoreCase);
        if (!profane)
        {
            for (int i = 0; i < compiledProfanityPatterns.Count; i++)
            {
                var pattern = compiledProfanityPatterns[i];
                foreach (string candidate in candidates)
                {
                    if (string.IsNullOrEmpty(candidate))
                    {
                        continue;
                    }
                    if (pattern.IsMatch(candidate))
                    {
                        profane = true;
                        break;
                    }
                }
                if (profane)
                {
                    break;
                }
            }
        }

        if (!profane && cache != null)
        {
            cache.Add(normalized);
        }

        return profane;

        void AddCandidate(List<string> list, string candidate)
        {
            if (string.IsNullOrEmpty(candidate))
            {
                return;
            }
            if (!list.Contains(candidate))
            {
                list.Add(candidate);
            }
        }
    }

    /// <summary>
    /// Substitutes and lowercases, replaces URLs with "urlxemail", removes what CLEAN_REGEX
    /// matches, then hands the result to HandlerUtils.PreventSelfCensoring with a word-boundary
    /// template.
    /// </summary>
    private string NormalizeForProfanity(string input)
    {
        string normalized = NormalizeText(NormalizeSubstitutions(input));
        if (string.IsNullOrEmpty(normalized))
        {
            return normalized;
        }

        normalized = RegexUtil.ReplaceWithJava(normalized, RegexUtil.URL_REGEX, "urlxemail");
        normalized = RegexUtil.ReplaceWithJava(normalized, @"\bX", "x");

        string cleaned = RegexUtil.ReplaceWithJava(normalized, RegexUtil.CLEAN_REGEX, string.Empty);
        return HandlerUtils.PreventSelfCensoring("\\b(%s)\\b", cleaned, "my", "en");
    }

    /// <summary>
    /// Returns empty for null or empty input; otherwise applies the replacement steps in order,
    /// cuts strip characters from both ends and optionally trims whitespace.
    /// </summary>
    public string StripMessage(string message, bool trimWhitespace)
    {
        if (string.IsNullOrEmpty(message))
        {
            return string.Empty;
        }

        string text = message;

        var pipeline = new (string pattern, string replacement)[]
        {
            (RegexUtil.STRIP_VARIANT_SELECTOR_REGEX, HandlerUtils.SPACE),
            (RegexUtil.STRIP_CONTROL_REGEX, HandlerUtils.SPACE),
            (RegexUtil.STRIP_WHITESPACE_REGEX, HandlerUtils.SPACE),
            (RegexUtil.MULTIPLE_WHITESPACE_FREE_REGEX, HandlerUtils.SPACE),
            (RegexUtil.STRIP_ZERO_WIDTH_REGEX, HandlerUtils.ZERO_SPACE),
            (RegexUtil.STRIP_IDEOGRAPHIC_SPACE_REGEX, HandlerUtils.SPACE),
            (RegexUtil.STRIP_CONTROL_CHARS_99_REGEX, HandlerUtils.SPACE),
            (RegexUtil.STRIP_SINGLE_ACUTE_NEXT_CHAR_REGEX, "$1â€“"),
            (RegexUtil.STRIP_MALFORMED_CURLY_REGEX, ""),
            (RegexUtil.STRIP_MALFORMED_CONTENT_REGEX, "$1\"$2\" $3 "),
            (RegexUtil.STRIP_AT_PREFIX_REGEX, "$1"),
            (RegexUtil.STRIP_BACKTICK_PREFIX_REGEX, "$1"),
            (RegexUtil.STRIP_DUPLICATED_REG_TM_REGEX, "$1"),
            (RegexUtil.STRIP_DUPLICATED_QUOTE_REGEX, ""),
        };

        // Each step works on the previous step's output, so reordering the table changes the
        // result.
        foreach (var step in pipeline)
        {
            text = RegexUtil.ReplaceWithJava(text, step.pattern, step.replacement);
        }

        // start and length bound the kept span: a 10-character text with 2 strip characters in
        // front and 1 at the end gives start 2, length 9 and Substring(2, 7).
        int start = 0;
        int length = text.Length;
        while (start < length && RegexUtil.IsStripChar(text[start]))
        {
            start++;
        }
        while (length > start && RegexUtil.IsStripChar(text[length - 1]))
        {
            length--;
        }
        if (start > 0 || length < text.Length)
        {
            text = text.Substring(start, length - start);
        }

        if (trimWhitespace)
        {
            text = text.Trim();
        }

        return text;
    }

    /// <summary>
    /// Chinese keys get the stored Chinese list itself; any other key gets a new list of UblList
    /// followed by UblChineseList, so edits to the result reach a stored list only in the Chinese
    /// case.
    /// </summary>
    private List<string> GetUblList(string customLanguageIndex = "")
    {
        if (customLanguageIndex == "zh" || customLanguageIndex == "zh_cn" || customLanguageIndex == "zh_tw")
        {
            return UblChineseList;
        }

        List<string> combinedList = new List<string>(UblList.Count + UblChineseList.Count);
        combinedList.AddRange(UblList);
        combinedList.AddRange(UblChineseList);
        return combinedList;
    }
}
