using UnityEngine.Events;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>A two-button popup with a checkbox whose state both buttons receive.</summary>
    public class GenericPopupCheckboxHandler : GenericPopupHandler
    {
        public void SetupPrompt(string header, string message, string button1, UnityAction<bool> button1Action,
            string button2, UnityAction<bool> button2Action, string checkboxLabel, PopupHeaderIcon headerIcon = null) =>
            OpenPopup(header, message, button1, button1Action, button2, button2Action, checkboxLabel, headerIcon);
    }

    /// <summary>A side popup showing extra details (an error's incident) with a button closing it.</summary>
    public class GenericPopupAuxiHandler : GenericPopupHandler
    {
        public void SetupPrompt(string header, string details) =>
            OpenPopup(header, details, "Okay", () => ClosePopup());
    }
}
