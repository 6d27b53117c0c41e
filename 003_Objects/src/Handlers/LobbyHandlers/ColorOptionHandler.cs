/*
 * A filter option with a check image; its SelectOption override has an empty body, so selecting
 * changes nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers {
    public class ColorOptionHandler : FilterOptionHandler {
        #region Variables
        public Image checkImage;
        #endregion

        #region Functions
        public override void SelectOption(bool isOn) {

        }
        #endregion
    }
}
