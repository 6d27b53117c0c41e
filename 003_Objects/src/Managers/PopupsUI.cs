using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Managers
{
    /// <summary>The popups of the game: the log popup.</summary>
    public class PopupsUI : MonoBehaviour
    {
        public PopupLogUI PopupLog;
    }

    /// <summary>A popup listing lines of a context (a chat, a log); resetting the context clears them.</summary>
    public class PopupLogUI : MonoBehaviour
    {
        [SerializeField] private TMP_Text text;

        public readonly List<string> Lines = new List<string>();

        public void ResetContext()
        {
            Lines.Clear();
            if (text != null)
                text.text = string.Empty;
        }
    }
}
