/*
 * Serializable data for one inner tab of a customization sub-tab: index, category name, button,
 * toggle group, and container and content transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Handlers.LobbyHandlers {
    [System.Serializable]
    public class CustomizationInnerTab {
        #region Class Variables
        public int innerTabIndex;
        public string categoryName;
        public MainUIButtonHandler innerTabButton;
        public ToggleGroup toggleGroup;
        public Transform container;
        public Transform content;
        #endregion
    }
}
