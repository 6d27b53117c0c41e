using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Utilities;
using TMPro;

namespace Handlers.LobbyHandlers {
    /// <summary>
    /// Plain serializable data for one tab button, edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class CustomizationTabButton {
        #region Variables

        public Image border;
        public Image background;
        public GameObject selectedObject;
        public GameObject unselectedObject;
        /// <summary>
        /// Colours for the selected look, listed by position.
        /// </summary>
        public Color[] selectedColors;
        /// <summary>
        /// Colours for the unselected look. Keep this the same length and order as selectedColors.
        /// </summary>
        public Color[] unselectedColors;

        #endregion

        #region Functions

        public void SelectButton(bool selected) {

        }

        #endregion
    }
}
