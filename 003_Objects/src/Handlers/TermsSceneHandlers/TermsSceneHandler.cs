/*
 * Runs a consent screen with three mutually exclusive panels: a main panel, a document viewer for
 * the terms and EULA, and a loading panel. A stored PlayerPrefs key records acceptance, so showing
 * the main panel when the key exists jumps straight to the next scene. Each document button opens
 * its document with the scrollbar at the top; scrolling to the bottom marks that document as read
 * and lets the accept button be selected. Accepting runs a fade transition, reports both document
 * texts, stores the key and switches to loading, which continues after three seconds. Every
 * transition-based action subscribes its callback before starting the transition, so the callback
 * is in place when the fade completes.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MenuScene;

namespace Handlers.TermsSceneHandlers
{
    public class TermsSceneHandler : MonoBehaviour
    {
        // If you change any of the contents or you add new contents,
        // please change this last part of the name so all the users will accept the new version of terms.
        private const string TERMS_PREF_KEY = "AcceptedTermsOfService_Nov_12_2025";

        [Separator("Main")] [SerializeField] private GameObject mainContent;
        [SerializeField] private ModularUIButtonHandler mainPlayButton;
        [Separator("Documents")] [SerializeField] private GameObject documentsContent;
        [SerializeField] private TMP_Text documentsTitleText;
        [SerializeField] private TMP_Text documentsContentText;
        [SerializeField] private Scrollbar documentsScrollbar;
        [SerializeField] private ModularUIButtonHandler documentsAcceptButton, documentsDeclineButton;
        [SerializeField] private DocumentContent[] documentContents;
        [Separator("Loading")] [SerializeField] private GameObject loadingContent;

        /// <summary>
        /// Starts as Main, the first enum value, so Start opens the main panel.
        /// </summary>
        private ContentType currentContentType;
        /// <summary>
        /// Document open in the viewer; null means none has been picked yet, and ShowContent then
        /// falls back to the first entry.
        /// </summary>
        private DocumentContent? currentDocument;

        [Serializable]
        public enum ContentType
        {
            Main,
            Terms,
            EULA,
            Loading
        }

        [Serializable]
        public struct DocumentContent
        {
            public ContentType contentType;
            public TranslationItem contentTitle;
            public TextAsset contentText;
            public ModularUIButtonHandler contentButton;
            public GameObject contentCheckmark;
        }

        private void Start()
        {
            ShowContent(currentContentType);

            mainPlayButton.button.onClick.AddListener(() => { ShowContent(ContentType.Terms); });

            foreach (DocumentContent documentContent in documentContents)
            {
                // The C# foreach variable is fresh on each pass, so each button's lambda captures
                // its own entry. Terms and EULA both open the viewer through ContentType.Terms,
                // because ShowContent handles both cases in the same branch and tells them apart
                // by currentDocument.
                documentContent.contentButton.button.onClick.AddListener(() =>
                {
                    if (documentContent.contentType == ContentType.Terms ||
                        documentContent.contentType == ContentType.EULA)
                    {
                        currentContentType = documentContent.contentType;
                        currentDocument = documentContent;
                        ShowContent(ContentType.Terms);
                    }
                    else if (documentContent.contentType == ContentType.Main)
                    {
                        currentContentType = documentContent.contentType;
                        currentDocument = null;
                        ShowContent(ContentType.Main);
                    }
                    else if (documentContent.contentType == ContentType.Loading)
                    {
                        currentContentType = documentContent.contentType;
                        currentDocument = null;
                        ShowContent(ContentType.Loading);
                    }
                });
            }

            documentsAcceptButton.button.onClick.AddListener(AcceptAgreement);
            documentsDeclineButton.button.onClick.AddListener(QuitApplication);

            // The new scroll value is ignored; the handler reads documentsScrollbar.value itself.
            documentsScrollbar.onValueChanged.AddListener(_ => OnScrollValueChanged());

            if (InputDeviceHandler.IsTouch)
            {
                // On touch devices the first Image found on the scrollbar or its children is made
                // to receive raycasts, so it can be dragged by touch.
                documentsScrollbar.GetComponentInChildren<Image>().raycastTarget = true;
            }
        }

        /// <summary>
        /// Int overload, so a Unity event in the Inspector can pass a content type as its enum
        /// number, with 0 Main, 1 Terms, 2 EULA and 3 Loading.
        /// </summary>
        public void ShowContent(int content)
        {
            ShowContent((ContentType)content);
        }

        private void ShowContent(ContentType contentType)
        {
            // Exactly one panel is active for any value, with Terms and EULA sharing the document
            // panel.
            mainContent.SetActive(contentType == ContentType.Main);
            documentsContent.SetActive(contentType == ContentType.Terms || contentType == ContentType.EULA);
            loadingContent.SetActive(contentType == ContentType.Loading);

            switch (contentType)
            {
                case ContentType.Main:
                    // If the acceptance key already exists, the player skips this screen and moves
                    // to the scene after START_SCENE; the return stops the play button from being
                    // selected.
                    if (ObjectHandler.Instance.mainLoginManagerPlayerPrefsHandler.HasData(TERMS_PREF_KEY))
                    {
                        TransitionEffectHandler.Instance.ChangeSceneWithFadeOutTransition(
                            (int)MenuSceneManager.LoginSceneSections.START_SCENE + 1);
                        return;
                    }

                    mainPlayButton.SelectButton();
                    break;
                case ContentType.Loading:
                    // The loading panel resets the scrollbar to the top, waits three seconds in a
                    // coroutine before ContinueToLoading, and starts the load bar animation
                    // meanwhile.
                    documentsScrollbar.value = 1;

                    StartCoroutine(C_ContinueToLoading());

                    MenuSceneManager.Instance.AnimateLoadBar();

                    break;
                case ContentType.Terms:
                case ContentType.EULA:
                    // With nothing picked, as after the main play button, the first entry in
                    // documentContents is shown.
                    currentDocument ??= documentContents[0];
                    currentContentType = currentDocument.Value.contentType;

                    // The body text comes from fixed slots, so documentContents must hold the
                    // terms at index 0 and the EULA at index 1.
                    if (currentDocument.Value.contentType == ContentType.Terms)
                    {
                        documentsTitleText.text = TranslationManager.GetTranslation("Terms");
                        documentsContentText.text = documentContents[0].contentText.text;
                    }
                    else
                    {
                        documentsTitleText.text = TranslationManager.GetTranslation("EULA");
                        documentsContentText.text = documentContents[1].contentText.text;
                    }

                    // Value 1 is the top of the text; OnScrollValueChanged treats 0 as read to the
                    // end.
                    documentsScrollbar.value = 1;

                    // Both the document's button and the accept button are put in their depressed
                    // state; reaching the bottom clears the document button's depressed state.
                    currentDocument.Value.contentButton.DepressButton();
                    documentsAcceptButton.DepressButton();
                    break;
            }
        }

        public void OnScrollValueChanged()
        {
            // Reaching the bottom shows the document's checkmark, re-enables its button and, for
            // the document on screen, selects the accept button.
            if (documentsScrollbar.value <= 0f)
            {
                currentDocument.Value.contentCheckmark.SetActive(true);
                currentDocument.Value.contentButton.depressedState = false;
                currentDocument.Value.contentButton.RefreshButtonAction();

                if (currentDocument.Value.contentType == currentContentType)
                {
                    documentsAcceptButton.SelectButton();
                }
            }
        }

        public void AcceptAgreement()
        {
            // The callback is subscribed before the transition starts, so it runs when the fade
            // completes.
            TransitionEffectHandler.Instance.OnTransitionCompletePerfect += () =>
            {
                DocumentContent? termsDocument = null, eulaDocument = null;

                // Finds the Terms and EULA entries by content type, not by index; if several
                // entries share a type, the last one wins.
                foreach (DocumentContent doc in documentContents)
                {
                    if (doc.contentType == ContentType.Terms) termsDocument = doc;
                    if (doc.contentType == ContentType.EULA) eulaDocument = doc;
                }

                // Unveil the terms, there is no need to track the acceptance value here
                // since this won't be shown again as long as the terms version is the same.
                GGDFirebaseTracker.AcceptTermsTracker(termsDocument.Value.contentText.text, _ => { });
                GGDFirebaseTracker.AcceptTermsTracker(eulaDocument.Value.contentText.text, _ => { });

                documentsContent.SetActive(false);
                mainContent.SetActive(true);

                // Storing the key makes later visits to the main panel skip this screen and makes
                // NeedsToAcceptTerms return false.
                ObjectHandler.Instance.mainLoginManagerPlayerPrefsHandler.SetData(TERMS_PREF_KEY, true);
                ShowContent(ContentType.Loading);
            };

            TransitionEffectHandler.Instance.StartTransitionPerfect(
                TransitionEffectHandler.Instance.mainTransition,
                TransitionEffectHandler.FADE_SPEED);
        }

        public void ContinueToLoading()
        {
            // Once the fade completes, only the loading panel is shown and the transition fades
            // out again.
            TransitionEffectHandler.Instance.OnTransitionCompletePerfect += () =>
            {
                documentsContent.SetActive(false);
                mainContent.SetActive(false);
                loadingContent.SetActive(true);

                TransitionEffectHandler.Instance.FadeOutTransition(false);
            };

            TransitionEffectHandler.Instance.StartTransitionPerfect(
                TransitionEffectHandler.Instance.mainTransition,
                TransitionEffectHandler.FADE_SPEED);
        }

        private IEnumerator C_ContinueToLoading()
        {
            yield return new WaitForSeconds(3f);

            ContinueToLoading();
        }

        public void QuitApplication()
        {
            // Handlers run in subscription order: the transition object is hidden first, then the
            // start scene loads.
            TransitionEffectHandler.Instance.OnTransitionCompletePerfect +=
                () => TransitionEffectHandler.Instance.mainTransition.gameObject.SetActive(false);
            TransitionEffectHandler.Instance.OnTransitionCompletePerfect +=
                () => ObjectHandler.Instance.LoadStartScene();

            TransitionEffectHandler.Instance.StartTransitionPerfect(
                TransitionEffectHandler.Instance.mainTransition,
                TransitionEffectHandler.FADE_SPEED);
        }

        /// <summary>
        /// True only in the start scene while no acceptance key is stored; both conditions must
        /// hold.
        /// </summary>
        public static bool NeedsToAcceptTerms()
        {
            return SceneManager.GetActiveScene().buildIndex == (int)Scenes.StartScene &&
                   !ObjectHandler.Instance.mainLoginManagerPlayerPrefsHandler.HasData(TERMS_PREF_KEY);
        }
    }
}
