/*
 * Names the PlayerPrefs keys; renaming one loses the values saved under the old name.
 */
namespace SharedContent
{
    /// <summary>The player prefs' keys.</summary>
    public static class PPKeys
    {
        public const string TutorialCachedPopupId = "TutorialCachedPopupId";
        public const string PopupId = "PopupId";
        public const string TutorialState = "TutorialState";
    }
}
