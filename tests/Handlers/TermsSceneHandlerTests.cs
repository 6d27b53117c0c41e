/*
 * Exercises the terms scene prefab through the accept path and the decline path, with two
 * documents injected by reflection. Accepting needs the opened document to be scrolled before the
 * accept button works: scrolling ticks its checkmark and enables accept. Accepting then stores a
 * PlayerPrefs key and switches to the loading view. Declining destroys the handler, returns to
 * build index 0 and leaves NeedsToAcceptTerms true.
 */
using Handlers.TermsSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Document = Handlers.TermsSceneHandlers.TermsSceneHandler.DocumentContent;
using ContentType = Handlers.TermsSceneHandlers.TermsSceneHandler.ContentType;

namespace Tests.Handlers
{
    public class TermsSceneHandlerTests
    {
        /// <summary>
        /// Makes one document with its own tab button and a hidden checkmark, so a test can see the
        /// checkmark turn on once that document counts as read.
        /// </summary>
        private static Document Doc(ContentType type, string text)
        {
            var checkmark = new GameObject(type + " read");
            checkmark.SetActive(false);
            return new Document { contentType = type, contentText = new TextAsset(text), contentButton = UIParts.ModularButton(type + " tab"), contentCheckmark = checkmark };
        }

        [Fact]
        public void AReadDocumentCanBeAcceptedWhichIsSavedAndLeadsToLoading()
        {
            TransitionEffectHandler.Instance.mainTransition = new GameObject("Transition").AddComponent<CanvasGroup>();
            var terms = UIParts.Prefab<TermsSceneHandler>("Terms Scene");
            Document eula = Doc(ContentType.EULA, "the eula");
            Fields.Set(terms, "documentContents", new[] { Doc(ContentType.Terms, "the terms"), eula });
            terms.gameObject.SetActive(true);
            // One frame lets the handler start up, after which the main content is shown and the
            // documents view is still hidden.
            EngineLoop.RunFrame();
            var accept = (ModularUIButtonHandler)Fields.Get(terms, "documentsAcceptButton");
            var documents = (GameObject)Fields.Get(terms, "documentsContent");
            Assert.True(((GameObject)Fields.Get(terms, "mainContent")).activeSelf);
            Assert.False(documents.activeSelf);

            ((ModularUIButtonHandler)Fields.Get(terms, "mainPlayButton")).button.OnSubmit(null);
            ((Scrollbar)Fields.Get(terms, "documentsScrollbar")).value = 0;
            // With no document opened yet, moving the scrollbar to 0 leaves accept enabled.
            Assert.True(accept.button.interactable);

            eula.contentButton.button.OnSubmit(null);
            Assert.True(documents.activeSelf);
            Assert.Equal("the eula", ((TMP_Text)Fields.Get(terms, "documentsContentText")).text);
            // Opening a document puts its text in the content view and disables accepting until
            // that document is scrolled.
            Assert.False(accept.button.interactable);

            ((Scrollbar)Fields.Get(terms, "documentsScrollbar")).value = 0;
            // Moving the scrollbar to 0 marks the EULA as read, so its checkmark shows and accept
            // becomes available again.
            Assert.True(eula.contentCheckmark.activeSelf);
            Assert.True(accept.button.interactable);

            accept.button.OnSubmit(null);
            Frames.Wait(1);
            // The acceptance is stored under this PlayerPrefs key. After the one-second wait, the
            // loading view has replaced the documents view.
            Assert.True(PlayerPrefs.HasKey("AcceptedTermsOfService_Nov_12_2025"));
            Assert.True(((GameObject)Fields.Get(terms, "loadingContent")).activeSelf);
            Assert.False(documents.activeSelf);
        }

        [Fact]
        public void DecliningReturnsToTheStartSceneWithTheTermsStillToAccept()
        {
            TransitionEffectHandler.Instance.mainTransition = new GameObject("Transition").AddComponent<CanvasGroup>();
            var terms = UIParts.Prefab<TermsSceneHandler>("Terms Scene");
            Fields.Set(terms, "documentContents", new[] { Doc(ContentType.Terms, "the terms"), Doc(ContentType.EULA, "the eula") });
            terms.gameObject.SetActive(true);
            EngineLoop.RunFrame();

            ((ModularUIButtonHandler)Fields.Get(terms, "documentsDeclineButton")).button.OnSubmit(null);
            Frames.Wait(1);

            // Unity's bool conversion on Object is false once the object is destroyed, so this
            // asserts that declining destroyed the handler.
            Assert.False(terms);
            Assert.Equal(0, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
            Assert.True(TermsSceneHandler.NeedsToAcceptTerms());
        }
    }
}
