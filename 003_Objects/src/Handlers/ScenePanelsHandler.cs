using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Handlers
{
    /// <summary>
    /// The scene's panels: which are open, the chat box opened and closed, and the scene shown
    /// (its build index, and whether another is loading).
    /// </summary>
    public class ScenePanelsHandler : MonoBehaviour
    {
        public static ScenePanelsHandler Current { get; private set; }

        public event Action OnChatboxOpened;
        public event Action OnChatboxClosed;

        /// <summary>The panels open now, by name.</summary>
        private readonly HashSet<string> openPanels = new HashSet<string>();

        private AsyncOperation sceneLoading;

        public int OpenPanelCount { get; private set; }

        private void Awake() => Current = this;

        private void OnDestroy()
        {
            if (Current == this)
                Current = null;
        }

        public int GetCurrentSceneIndex() => SceneManager.GetActiveScene().buildIndex;

        public bool IsSceneLoading() => sceneLoading != null && !sceneLoading.isDone;

        /// <summary>Loads the scene, which IsSceneLoading tells of until it is in.</summary>
        public void LoadScene(string sceneName) => sceneLoading = SceneManager.LoadSceneAsync(sceneName);

        public bool IsInSpectator() => GameHandler.IsSpectator;

        /// <summary>Counts the panel as open or no longer open.</summary>
        public void AddPanelToList(string panelName, bool open)
        {
            if (open)
                openPanels.Add(panelName);
            else
                openPanels.Remove(panelName);
        }

        public bool IsPanelOpen(string panelName) => openPanels.Contains(panelName);

        public void OnPanelOpened() => OpenPanelCount++;

        public void OnPanelClosed() => OpenPanelCount = Mathf.Max(0, OpenPanelCount - 1);

        public void OpenChatbox() => OnChatboxOpened?.Invoke();

        public void CloseChatbox() => OnChatboxClosed?.Invoke();
    }
}
