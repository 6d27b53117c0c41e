using UnityEngine;

namespace UI.GUI
{
    /// <summary>
    /// Makes the menus' information popups: texts by translation key, an optional picture, and a footnote
    /// or a web link.
    /// </summary>
    public static class PopupController
    {
        /// <summary>
        /// A popup made here.
        /// </summary>
        public class InfoPopup
        {
            public string titleKey, messageKey, footnoteKey, objectID;
            public Sprite image;
            public bool isWebLink;
        }

        /// <summary>The popup shown now; null when none is.</summary>
        public static InfoPopup Current { get; private set; }

        public static InfoPopup MakeRewardInfoPopUp(string titleKey, Sprite image, string message = null, string puFootnoteText = null, bool isWebLink = false, string objectID = null) =>
            Show(new InfoPopup { titleKey = titleKey, image = image, messageKey = message, footnoteKey = puFootnoteText, isWebLink = isWebLink, objectID = objectID });

        public static InfoPopup MakeWebRequestUITxt(string messageKey, bool isWebLink, string objectID, string title = null) =>
            Show(new InfoPopup { titleKey = title, messageKey = messageKey, isWebLink = isWebLink, objectID = objectID });

        public static void Close() => Current = null;

        private static InfoPopup Show(InfoPopup popup)
        {
            Current = popup;
            Debug.Log($"[Popup] {popup.titleKey}: {popup.messageKey}");
            return popup;
        }
    }
}
