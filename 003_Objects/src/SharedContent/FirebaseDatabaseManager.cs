using UnityEngine;

namespace SharedContent
{
    /// <summary>The player's record: the tutorial state, kept under its player prefs key.</summary>
    public class FirebaseDatabaseManager
    {
        public static FirebaseDatabaseManager Instance { get; } = new FirebaseDatabaseManager();

        public void SetTutorialState(EClippyTutorialState state)
        {
            PlayerPrefs.SetInt(PPKeys.TutorialState, (int)state);
            PlayerPrefs.Save();
        }
    }
}
