/*
 * Serializable look of a customization tab button, switched between its selected and unselected
 * state by SelectButton.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Utilities;
using TMPro;

namespace Handlers.LobbyHandlers {
    [System.Serializable]
    public class CustomizationTabButton {
        #region Variables

        public Image border;
        public Image background;
        public GameObject selectedObject;
        public GameObject unselectedObject;
        public Color[] selectedColors;
        public Color[] unselectedColors;

        #endregion

        #region Functions

        public void SelectButton(bool selected) {
            // The border takes the first colour of its state, the background the second.
            Color[] colors = selected ? selectedColors : unselectedColors;
            // A null or short colour array leaves that image's colour unchanged; for example, a
            // single colour sets only the border.
            if (border != null && colors != null && colors.Length > 0) border.color = colors[0];
            if (background != null && colors != null && colors.Length > 1) background.color = colors[1];
            // The two objects always end in opposite states, whatever the colour arrays hold.
            if (selectedObject != null) selectedObject.SetActive(selected);
            if (unselectedObject != null) unselectedObject.SetActive(!selected);
        }

        #endregion
    }
}
