/*
 * Checks that the settings document popup shows the document picked by index, with that entry's
 * title and text, resets the scrollbar on each show, and reports closed again after HideContent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class DocPopupTests
    {
        [Fact]
        public void TheSettingsDocumentButtonsOpenTheChosenDocumentScrolledToItsTopAndHideClosesIt()
        {
            var go = Frames.Inactive("doc popup");
            var popup = Parts.Fill(go.AddComponent<DocPopup>());
            // Builds one document entry; the title goes in as a translation fallback and the body
            // as a text asset.
            DocPopup.DocumentContent Doc(DocPopup.ContentType type, string title, string text) =>
                new DocPopup.DocumentContent { contentType = type, contentTitle = new TranslationItem { fallbackValue = title }, contentText = new TextAsset(text) };
            Set(popup, "documentContents", new[] { Doc(DocPopup.ContentType.Terms, "Terms", "terms text"), Doc(DocPopup.ContentType.EULA, "EULA", "eula text") });
            var content = (GameObject)Get(popup, "documentsContent");
            var scrollbar = (Scrollbar)Get(popup, "documentsScrollbar");
            // The content object starts inactive, so the popup must report closed before anything
            // is shown.
            content.SetActive(false);
            go.SetActive(true);
            Assert.False(popup.IsOpen());

            // The scrollbar is moved off 1 first, so the reset to 1 on ShowContent can be seen;
            // index 1 is the second entry, EULA.
            scrollbar.value = 0.3f;
            popup.ShowContent(1);
            Assert.True(popup.IsOpen());
            Assert.Equal("EULA", ((TMP_Text)Get(popup, "documentsTitleText")).text);
            Assert.Equal("eula text", ((TMP_Text)Get(popup, "documentsContentText")).text);
            Assert.Equal(1f, scrollbar.value);

            popup.ShowContent(0);
            Assert.Equal("terms text", ((TMP_Text)Get(popup, "documentsContentText")).text);
            popup.HideContent();
            Assert.False(popup.IsOpen());
        }
    }
}
