using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The game canvas's panes: the one on top takes the input; and the bars (top and bottom) of the UI in use.
    /// </summary>
    public class CanvasHandler : MonoBehaviour
    {
        /// <summary>
        /// A UI layout's top and bottom bars.
        /// </summary>
        [Serializable]
        public class CanvasUI
        {
            public GameObject topPanel;
            public GameObject bottomPanel;
        }

        public static CanvasHandler Instance { get; private set; }

        [SerializeField] private CanvasUI[] uis = new CanvasUI[0];
        [SerializeField] private int activeUI;

        private readonly List<GameObject> openPanes = new List<GameObject>();

        /// <summary>The pane on top; null when none is open.</summary>
        public GameObject activePane => openPanes.Count > 0 ? openPanes[openPanes.Count - 1] : null;

        private void Awake() => Instance = this;

        public CanvasUI GetActiveUI() => uis[activeUI];

        /// <summary>True when the pane may be opened or closed now: no other pane is on top of it.</summary>
        public bool CanPaneOpen(GameObject pane) => activePane == null || activePane == pane;

        public void PaneOpen(GameObject pane)
        {
            openPanes.Remove(pane);
            openPanes.Add(pane);
        }

        public void PaneClosed(GameObject pane) => openPanes.Remove(pane);

        /// <summary>True while a text field has the keyboard.</summary>
        public bool IsInputFieldFocused() => InputManager.IsInputFieldFocused();
    }
}
