using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>
    /// The login scene's message panel: a message and up to as many buttons as it holds, each with
    /// its title and click action.
    /// </summary>
    public class ShowMessagePanelHandler : MonoBehaviour
    {
        /// <summary>The first button's title and action.</summary>
        public class AState
        {
            public string text;
            public Action onClick;
        }

        /// <summary>The second button's title and action.</summary>
        public class BState
        {
            public string text;
            public Action onClick;
        }

        public static ShowMessagePanelHandler Instance;

        public GameObject panel;
        public TMP_Text messageText;
        public Button[] buttons = new Button[0];
        public TMP_Text[] buttonTitles = new TMP_Text[0];

        private void Awake()
        {
            Instance = this;
        }

        public void Show(string message, List<(string title, Action onClick)> options)
        {
            if (panel != null) panel.SetActive(true);
            if (messageText != null) messageText.text = message;
            for (int i = 0; i < buttons.Length; i++)
            {
                bool used = i < options.Count;
                buttons[i].gameObject.SetActive(used);
                buttons[i].onClick.RemoveAllListeners();
                if (!used) continue;
                Action onClick = options[i].onClick;
                buttons[i].onClick.AddListener(() => onClick?.Invoke());
                if (i < buttonTitles.Length) buttonTitles[i].text = options[i].title;
            }
        }
    }
}
