/*
 * Central place for opening, queueing and closing popups. A serialized dictionary maps each popup
 * variant to its handler. The public one-button, two-button, checkbox and error methods either
 * open a prompt at once through the private OpenPanel overloads, or store its details for Update
 * to open later. Error panels are one-button prompts whose button can open an incident details
 * popup before it runs the caller's callback. A separate shop popup reports purchase state.
 * Further helpers turn error strings into user text, refresh translations and forward calls to
 * other panels.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Handlers.LobbyHandlers;
using Objects;
using Objects.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utilities;
using Random = UnityEngine.Random;

namespace Handlers.CommonHandlers.UIHandlers
{
    public partial class GlobalPanelsHandler : Singleton<GlobalPanelsHandler>
    {
        #region UnityInspector

        [Header("Popup Panels")]
        [SerializeField] private SerializableDictionary<GenericPopupHandler.PopupVariant, GenericPopupHandler> genericPopups;

        public Sprite serverGooseSprite;

        public PopupGlyphHandler popupGlyph;

        [Separator("Shop Popup Panel", true)]
        [SerializeField] private GameObject popup;
        [SerializeField] private TMP_Text popupHeader;
        [SerializeField] private TMP_Text popupMessage;
        [SerializeField] private Button popupButton;
        [SerializeField] private TMP_Text popupButtonText;
        [SerializeField] private GameObject popupLoadingObj;

        #endregion

        #region Variables

        /// <summary>
        /// These fields form the queue for a popup requested with openOnUpdate: its details,
        /// whether to close other popups first, and the flag that Update checks. Only one popup can
        /// wait at a time, so a second request before the next Update replaces the first.
        /// </summary>
        private bool openPanelOnUpdate = false;
        private GenericPopupHandler.PopupDetails popupToOpenOnUpdate = new();
        private bool closePanelsOnUpdate = false;

        [Header("Global game ui panels")]
        public PlayerCustomizationPanelHandler CustomizationPanel;
        public ClientSettings ClientSettingsPanel;
        public AdminPanelHandler adminPanel;
        public EarlyAccessPanel EarlyAccessPanel;
        public BattlePassPanelHandler battlePassPanel;
        public PlayerReportingHandler playerReportingPanel;
        #endregion

        #region Unity Functions

        protected override void Awake()
        {
            base.Awake();
        }

        private void Update()
        {
            // The flag is cleared and the details are nulled, so each queued popup opens exactly
            // once, on the next Update after it was queued.
            if (openPanelOnUpdate && popupToOpenOnUpdate != null)
            {
                openPanelOnUpdate = false;
                OpenPanel(popupToOpenOnUpdate, closePanelsOnUpdate);
                popupToOpenOnUpdate = null;
            }
        }

        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Open Panel using Popup Details
        /// </summary>
        private void OpenPanel(GenericPopupHandler.PopupDetails details, bool closePanels)
        {
            // Unlike the other overloads, a missing variant here only closes all popups and shows
            // no error panel.
            if (!genericPopups.ContainsKey(details.variant))
            {
                ClosePanels();
                return;
            }

            if (closePanels)
            {
                ClosePanels();
            }

            GenericPopupHandler currPopup = genericPopups[details.variant];

            // Only OneButton and TwoButtons are set up here. Other variants are left closed and
            // not configured. Queued checkbox details are set up as a checkbox TwoButtons
            // prompt.
            switch (details.variant)
            {
                case GenericPopupHandler.PopupVariant.OneButton:
                    currPopup.SetupPrompt(details.popupHeader, details.popupDescription, details.button1Text, details.button1Callback, details.headerIcon, details.displaySprite);
                    break;

                case GenericPopupHandler.PopupVariant.TwoButtons:
                    // Checkbox details with no checkbox callbacks and no label fall through to the
                    // plain two-button setup, which uses button1Callback and button2Callback.
                    if (details is GenericPopupCheckboxHandler.PopupDetails checkboxDetails && (checkboxDetails.button1CallbackCheckbox != null || checkboxDetails.button2CallbackCheckbox != null || checkboxDetails.checkboxLabel != null))
                        (currPopup as GenericPopupCheckboxHandler).SetupPrompt(details.popupHeader, details.popupDescription, details.button1Text, checkboxDetails.button1CallbackCheckbox, details.button2Text, checkboxDetails.button2CallbackCheckbox, checkboxDetails.checkboxLabel, details.headerIcon);
                    else
                        currPopup.SetupPrompt(details.popupHeader, details.popupDescription, details.button1Text, details.button1Callback, details.button2Text, details.button2Callback, details.headerIcon, details.displaySprite);
                    break;

                default:
                    break;

            }
        }

        /// <summary>
        /// Open Panel using Variant and DisplayMessage
        /// </summary>
        private void OpenPanel(GenericPopupHandler.PopupVariant variant, bool closePanels, string message)
        {
            // A missing variant is reported through the error panel, which itself opens as a
            // OneButton prompt.
            if (!genericPopups.ContainsKey(variant))
            {
                OpenErrorPanel("ERROR PANEL", "Panel not found;", "Okay", null, closePanels, true);
                return;
            }

            GenericPopupHandler genericPopupHandler = genericPopups[variant];

            if (closePanels)
                ClosePanels();

            genericPopupHandler.OpenPopup(message);

            // OpenPopup receives the message for every variant, but only OneButton is then set up
            // as a prompt, with the fixed header "OneButton Prompt" and an Okay button.
            switch (variant)
            {
                case GenericPopupHandler.PopupVariant.OneButton:
                    genericPopupHandler.SetupPrompt("OneButton Prompt", message, "Okay");
                    break;
            }
        }

        /// <summary>
        /// Open Panel using Variant, Prompt Header and Description, and with Button1 text and a Callback.
        /// </summary>
        private void OpenPanel(GenericPopupHandler.PopupVariant variant, bool closePanels, string header, string message, string button1, UnityAction buttonOneAction, Sprite displaySprite = null, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            if (!genericPopups.ContainsKey(variant))
            {
                OpenErrorPanel("ERROR PANEL", "Panel not found;", "Okay", null, closePanels, true);
                return;
            }

            GenericPopupHandler genericPopupHandler = genericPopups[variant];

            if (closePanels)
                ClosePanels();

            genericPopupHandler.OpenPopup(message);

            // When an override variant other than OneButton arrives here, the popup is opened with
            // the message but SetupPrompt is not called, so the header, button text and callback
            // are not applied.
            switch (variant)
            {
                case GenericPopupHandler.PopupVariant.OneButton:
                    genericPopupHandler.SetupPrompt(header, message, button1, buttonOneAction, headerIcon, displaySprite);
                    break;
            }
        }

        /// <summary>
        /// Open Panel using Variant, Prompt Header and Description, and with Button1 and Button2 text and Callback.
        /// </summary>
        private void OpenPanel(GenericPopupHandler.PopupVariant variant, bool closePanels, string header, string message, string button1, UnityAction buttonOneAction, string button2, UnityAction buttonTwoAction, Sprite displaySprite = null, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            if (!genericPopups.ContainsKey(variant))
            {
                OpenErrorPanel("ERROR PANEL", "Panel not found;", "Okay", null, closePanels, true);
                return;
            }

            GenericPopupHandler genericPopupHandler = genericPopups[variant];

            if (closePanels)
                ClosePanels();

            genericPopupHandler.OpenPopup(message);

            // Only TwoButtons is set up here; any other variant is opened with its message alone.
            switch (variant)
            {
                case GenericPopupHandler.PopupVariant.TwoButtons:
                    genericPopupHandler.SetupPrompt(header, message, button1, buttonOneAction, button2, buttonTwoAction, headerIcon, displaySprite);
                    break;
            }
        }

        /// <summary>
        /// Open Panel using Variant, Prompt Header and Description, and with Button1 and Button2 text and Callback.
        /// </summary>
        private void OpenPanel(GenericPopupHandler.PopupVariant variant, bool closePanels, string header, string message, string button1, UnityAction<bool> buttonOneAction, string button2, UnityAction<bool> buttonTwoAction, string checkboxLabel, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            if (!genericPopups.ContainsKey(variant))
            {
                OpenErrorPanel("ERROR PANEL", "Panel not found;", "Okay", null, closePanels, true);
                return;
            }

            GenericPopupHandler genericPopupHandler = genericPopups[variant];

            if (closePanels)
                ClosePanels();

            genericPopupHandler.OpenPopup(message);

            switch (variant)
            {
                // The TwoButtons handler is cast to GenericPopupCheckboxHandler. If the registered
                // handler is not of that type, the cast yields null and the call throws a
                // NullReferenceException.
                case GenericPopupHandler.PopupVariant.TwoButtons:
                    (genericPopupHandler as GenericPopupCheckboxHandler).SetupPrompt(header, message, button1, buttonOneAction, button2, buttonTwoAction, checkboxLabel, headerIcon);
                    break;
            }
        }

        /// <summary>
        /// Closes all active popups.
        /// </summary>
        public void ClosePanels()
        {
            // Close generic popups.
            foreach (var popup in genericPopups.Values)
            {
                // ClosePopup is called on every registered handler, whatever its current state.
                popup.ClosePopup();
            }
        }

        /// <summary>
        /// Runs the same loop as ClosePanels.
        /// </summary>
        public void ClosePopups()
        {
            // Close generic popups.
            foreach (var popup in genericPopups.Values)
            {
                popup.ClosePopup();
            }
        }

        /// <summary>
        /// Checks if any popup panels are open. 
        /// </summary>
        /// <param name="variant"> Checks if a specific popup is active. </param>
        public bool IsPopupActive(params GenericPopupHandler.PopupVariant[] variant)
        {
            // Returns true as soon as any requested variant has a registered popup whose own
            // GameObject is active; activeSelf ignores whether a parent is inactive. No arguments,
            // or only unregistered variants, give false. Example: with only the TwoButtons popup
            // active, IsPopupActive(OneButton, TwoButtons) finds OneButton inactive, then returns
            // true on TwoButtons.
            var popupActive = false;
            foreach (var popup in variant)
            {
                foreach (var panel in genericPopups)
                {
                    if (panel.Key == popup)
                    {
                        popupActive = panel.Value.gameObject.activeSelf;
                        if (popupActive)
                        { break; }
                    }
                }

                if (popupActive)
                {
                    break;
                }
            }

            return popupActive;
        }
        /// <summary>
        /// Checks if any popup panels are open. 
        /// </summary>
        public bool IsAnyPopupActive()
        {
            // Applies the same activeSelf test to every registered popup; an empty dictionary
            // gives false.
            var popupActive = false;
            foreach (var popup in genericPopups)
            {
                popupActive = popup.Value.gameObject.activeSelf;
                if (popupActive)
                { break; }
            }

            return popupActive;
        }

        #endregion

        #region HELPER METHODS
        /// <summary>
        /// detException must not be null. Its InnerException is read while the call is built, and
        /// its Message is read when the button is pressed with showErrorDetails set.
        /// </summary>
        private void OpenErrorPanelInternal(string title, string description, string buttonText, Exception detException, UnityAction callback, bool closePanels, bool showErrorDetails = true)
        {
            if (closePanels)
                ClosePanels();

            // Pressing the button first opens the incident details popup, if asked, and then runs
            // the caller's callback. The trailing bool fills OpenOneButtonPromptPanel's
            // closePanels parameter and is true only when the inner exception is a
            // ServerErrorException with hasCriticalError.
            OpenOneButtonPromptPanel(title, description, buttonText,
                () =>
                {
                    if (showErrorDetails)
                        OpenErrorDetailsPanel(detException.Message);

                    callback?.Invoke();
                }, (detException.InnerException is ServerErrorException serverError && serverError.hasCriticalError));
        }

        /// <summary>
        /// Open Error Popup Panel to display error info
        /// </summary>
        public void OpenErrorPanel(string errorText, string errorDescription, string buttonText, UnityAction callback, bool closePanels = true, bool showErrorDetails = true)
        {
            // The description is wrapped in a ServerErrorException so the details button has an
            // exception to read, and that exception's Message is what the details popup shows.
            OpenErrorPanelInternal(errorText, errorDescription, buttonText, new ServerErrorException("Error not generated from server", errorDescription), callback, closePanels, showErrorDetails);
        }

        public void OpenErrorPanel(string errorDescription, UnityAction callback, bool closePanels = true)
        {
            // The title and button text are fixed. Details are turned off, so the button only runs
            // the callback.
            OpenErrorPanelInternal("Oh Heck!", errorDescription, "Pff",
                new AppException(percentage: 0, message: errorDescription), callback, closePanels, false);
        }

        public void OpenErrorPanel(Exception exception, UnityAction callback, bool closePanels = true)
        {
            // The exception is passed through unchanged, so the details popup shows
            // exception.Message.
            OpenErrorPanelInternal("Oh Heck!", "We seem to've run into an error.", "Pff", exception, callback, closePanels);
        }

        public void OpenErrorPanel(RequestError error, string buttonText, UnityAction callback, bool closePanels = true)
        {
            // Details are shown only for critical errors, because showErrorDetails is taken from
            // error.hasCriticalError.
            OpenErrorPanelInternal(error.errorTitle, error.errorMessage, buttonText,
                 new ServerErrorException(error.developerErrorMessage, error.incidentId), callback, closePanels, error.hasCriticalError);
        }

        public void OpenErrorDetailsPanel(string errorDetails)
        {
            // A null argument is shown and logged as "No Incident Registered".
            string incidentId = errorDetails != null ? errorDetails : "No Incident Registered";
            UnityEngine.Debug.Log($"Incident ID = {incidentId}");

            // Nothing happens if no Auxiliary popup is registered, or if the registered one is not
            // a GenericPopupAuxiHandler. Other popups are not closed here.
            genericPopups.TryGetValue(GenericPopupHandler.PopupVariant.Auxiliary, out var popup);
            if (popup != null)
            {
                (popup as GenericPopupAuxiHandler)?.SetupPrompt($"Incident Details:", $"{incidentId}");
            }
        }

        public void OpenOneButtonPromptPanel(string title, string description, string button1Text, UnityAction button1Callback, bool closePanels = true, bool openOnUpdate = false, GenericPopupHandler.PopupVariant overrideVariant = GenericPopupHandler.PopupVariant.None, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            // OneButton is used unless an override other than None is given. With openOnUpdate,
            // the details are queued for Update instead, replacing any popup already waiting.
            GenericPopupHandler.PopupVariant useVariant = GenericPopupHandler.PopupVariant.OneButton;

            if (overrideVariant != GenericPopupHandler.PopupVariant.None)
                useVariant = overrideVariant;

            if (!openOnUpdate)
                OpenPanel(useVariant, closePanels, title, description, button1Text, button1Callback, headerIcon: headerIcon);
            else
            {
                popupToOpenOnUpdate = new GenericPopupHandler.PopupDetails
                {
                    variant = useVariant,
                    popupHeader = title,
                    popupDescription = description,
                    button1Text = button1Text,
                    button1Callback = button1Callback,
                    headerIcon = headerIcon,
                };

                closePanelsOnUpdate = closePanels;
                openPanelOnUpdate = true;
            }

            // Builds a stack trace that starts at this method's own frame and hands it to
            // BuildCallStackMessage, on both the immediate and the queued path.
            BuildCallStackMessage(new System.Diagnostics.StackTrace(0));
        }

        public void OpenOneButtonPromptPanel(string title, string description, string button1Text, UnityAction button1Callback, Sprite displaySprite, bool closePanels = true, bool openOnUpdate = false, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            // Same as the overload above, except it always uses the OneButton variant and also
            // carries displaySprite, including in queued details.
            if (!openOnUpdate)
                OpenPanel(GenericPopupHandler.PopupVariant.OneButton, closePanels, title, description, button1Text, button1Callback, displaySprite, headerIcon);
            else
            {
                popupToOpenOnUpdate = new GenericPopupHandler.PopupDetails
                {
                    variant = GenericPopupHandler.PopupVariant.OneButton,
                    popupHeader = title,
                    popupDescription = description,
                    button1Text = button1Text,
                    button1Callback = button1Callback,
                    headerIcon = headerIcon,
                    displaySprite = displaySprite
                };

                closePanelsOnUpdate = closePanels;
                openPanelOnUpdate = true;
            }

            BuildCallStackMessage(new System.Diagnostics.StackTrace(0));
        }

        public void OpenPromptPanel(string title, string description, string button1Text, UnityAction button1Callback, string button2Text, UnityAction button2Callback, bool closePanels = true, bool openOnUpdate = false, GenericPopupHandler.PopupVariant overrideVariant = GenericPopupHandler.PopupVariant.None, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            // TwoButtons is used unless an override other than None is given. The immediate path
            // configures only TwoButtons, so an override of another variant opens without its
            // buttons being set up.
            GenericPopupHandler.PopupVariant useVariant = GenericPopupHandler.PopupVariant.TwoButtons;

            if (overrideVariant != GenericPopupHandler.PopupVariant.None)
                useVariant = overrideVariant;

            if (!openOnUpdate)
            {
                OpenPanel(useVariant, closePanels, title, description, button1Text, button1Callback, button2Text, button2Callback, headerIcon: headerIcon);
            }
            else
            {
                popupToOpenOnUpdate = new GenericPopupHandler.PopupDetails
                {
                    variant = useVariant,
                    popupHeader = title,
                    popupDescription = description,
                    button1Text = button1Text,
                    button1Callback = button1Callback,
                    button2Text = button2Text,
                    button2Callback = button2Callback,
                    headerIcon = headerIcon,
                };

                closePanelsOnUpdate = closePanels;
                openPanelOnUpdate = true;
            }

            BuildCallStackMessage(new System.Diagnostics.StackTrace(0));
        }

        public void OpenPromptPanel(string title, string description, string button1Text, UnityAction button1Callback, string button2Text, UnityAction button2Callback, Sprite displaySprite, bool closePanels = true, bool openOnUpdate = false, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {
            // Always uses TwoButtons, and the sprite is passed on both the immediate and the
            // queued path.
            if (!openOnUpdate)
                OpenPanel(GenericPopupHandler.PopupVariant.TwoButtons, closePanels, title, description, button1Text, button1Callback, button2Text, button2Callback, displaySprite, headerIcon);
            else
            {
                popupToOpenOnUpdate = new GenericPopupHandler.PopupDetails
                {
                    variant = GenericPopupHandler.PopupVariant.TwoButtons,
                    popupHeader = title,
                    popupDescription = description,
                    button1Text = button1Text,
                    button1Callback = button1Callback,
                    button2Text = button2Text,
                    button2Callback = button2Callback,
                    headerIcon = headerIcon,
                    displaySprite = displaySprite
                };

                closePanelsOnUpdate = closePanels;
                openPanelOnUpdate = true;
            }
            BuildCallStackMessage(new System.Diagnostics.StackTrace(0));
        }

        public void OpenCheckboxPanel(string title, string description, string button1Text, UnityAction<bool> button1Callback, string button2Text, UnityAction<bool> button2Callback, string checkboxLabelText, bool closePanels = true, bool openOnUpdate = false, GenericPopupHandler.PopupHeaderIcon headerIcon = null)
        {

            // The immediate path casts the TwoButtons handler to GenericPopupCheckboxHandler, so
            // that entry must be of that type.
            if (!openOnUpdate)
                OpenPanel(GenericPopupHandler.PopupVariant.TwoButtons, closePanels, title, description, button1Text, button1Callback, button2Text, button2Callback, checkboxLabelText, headerIcon);
            else
            {
                // Queued checkbox details are later opened through OpenPanel(PopupDetails), which
                // sets them up with the checkbox callbacks and label.
                popupToOpenOnUpdate = new GenericPopupCheckboxHandler.PopupDetails
                {
                    variant = GenericPopupHandler.PopupVariant.TwoButtons,
                    popupHeader = title,
                    popupDescription = description,
                    button1Text = button1Text,
                    button1CallbackCheckbox = button1Callback,
                    button2Text = button2Text,
                    button2CallbackCheckbox = button2Callback,
                    headerIcon = headerIcon,
                    checkboxLabel = checkboxLabelText
                };

                closePanelsOnUpdate = closePanels;
                openPanelOnUpdate = true;
            }

            BuildCallStackMessage(new System.Diagnostics.StackTrace(0));

        }

        public void OpenEarlyAccessPanel(EarlyAccessPackage earlyAccessPackage)
        {
            // Forwards the package to the EarlyAccessPanel field, which fills itself from it.
            EarlyAccessPanel.OpenEarlyAccessPanel(earlyAccessPackage);
        }

        public void OpenAdminPanel(string userId)
        {
            adminPanel.EnableAdminPanel(userId);
        }


        #region ShopPopup

        public void SetFetchShopPopup()
        {
            // Acts only while the shop popup is visible and shows exactly the processing message.
            // The header then becomes PLEASE WAIT if a purchase request is still pending, and
            // REOPEN THE APP otherwise. The message is cleared and the button hidden, so a second
            // call finds no match and does nothing.
            if (!popup.activeSelf || popupMessage.text != "YOUR PURCHASE IS BEING PROCESSED.")
                return;

            SetShopPopup(true, ServerSettings.UserPurchaseRequestPending ? "PLEASE WAIT" : "REOPEN THE APP.");
        }

        public void SetShopPopup(bool enable, string header = "", string message = "", bool hasButton = false, string buttonText = "", System.Action action = null, bool showLoading = true)
        {
            // Hiding removes every button listener. Showing adds one more listener without
            // removing any, so if the popup is shown twice without a hide in between, both actions
            // run on click.
            if (!enable)
            {
                popup.SetActive(false);
                popupButton.onClick.RemoveAllListeners();
            }
            else
            {
                popup.SetActive(true);
                popupHeader.text = header;
                popupMessage.text = message;
                popupButton.gameObject.SetActive(hasButton);
                // showLoading defaults to true, so the loading object appears unless the caller
                // turns it off.
                popupLoadingObj?.SetActive(showLoading);
                // An empty buttonText keeps the label from the previous time the popup was shown.
                if (buttonText != "")
                    popupButtonText.text = buttonText;
                // The action is wrapped in a lambda because onClick.AddListener takes a
                // UnityAction, not a System.Action.
                if (action != null)
                    popupButton.onClick.AddListener(() => action());
            }
        }

        public void SetShopErrorPrompt(string error, System.Action callback = null)
        {
            string header = "Oops, something went wrong.";
            string message = "Please try again or contact us for support.";

            // Matching is by substring, and ITEM_ALREADY_OWNED is checked first, so it wins when
            // both codes appear. Closing the inventory directory is appended to any caller
            // callback; += on a null delegate yields just that method.
            if (error.Contains("ITEM_ALREADY_OWNED"))
            {
                header = "Sorry, this item has been sold out.";
                message = "This item is no longer available in the shop. Check back later for updates!";
                callback += GameUIManager.Instance.CloseInventoryDirectory;
            }

            else if (error.Contains("MISSING_UNLOCKABLE") && (error.Contains("RollaGoose") || error.Contains("Gem")))
            {
                // Equips one of two cosmetics at random, each with a 0.5 chance. The command is
                // processed only in the Main scene, but the missing-cosmetic text is set in every
                // scene.
                BaseCommand cmd = new BaseCommand(CommandType.EquipCosmetic, data: Random.value < 0.5f ? "default/default/default/RollaGoose/default/default/default" : "default/default/default/Gem/default/default/default");

                if (SceneManager.GetActiveScene().name == "Main")
                    CommandProcessor.ProcessCommand(cmd);
                header = "Oops, missing cosmetic!";
                message = "You tried to purchase a bundle that had items you do not own. Please try again after equipping a different cosmetic.";
            }

            // Pressing the button hides the shop popup and clears the pending purchase flag, and
            // only then runs the callback.
            SetShopPopup(true, header, message, true, action: (System.Action)(() =>
            {
                SetShopPopup(false);
                ServerSettings.UserPurchaseRequestPending = false;

                if (callback != null)
                    callback();
            }));
        }

        #endregion ShopPopup
        #endregion

        /// <summary>
        /// Uses activeSelf, like the generic popup checks.
        /// </summary>
        public bool IsShopPopupActive() => popup.activeSelf;

        private void CheckForRootedDevice()
        {
        }

        public void RefreshTranslations()
        {
            ServerSettings.RetrieveTranslations((translations) =>
            {
                // A null result is logged, and nothing is saved or refreshed.
                if (translations == null)
                {
                    Debug.Log("TRANSLATIONS ARE NULL");
                    return;
                }

                // Each entry is logged together with the total count, which is repeated once per
                // entry.
                foreach (var language in translations)
                {
                    Debug.Log("TRANSLATIONS ");
                    Debug.Log($"language= {language}");
                    Debug.Log($"language.id= {language.Key}");
                    Debug.Log($"language.value= {language.Value}");
                    Debug.Log($"Save");
                    Debug.Log($"total items {translations.Count}");
                }
                // The translations are saved before ClientSettings.RefreshTranslations runs.
                LocalizationSettings.SaveTranslationsFromAPI(translations);


                ClientSettings.RefreshTranslations();
            });
        }

        public string ParseErrorDescription(string description)
        {
            string errorDescription;
            // description must not be null. The checks run in order and the first match wins; text
            // that matches nothing is returned unchanged.
            int sltbIndex = description.IndexOf("successfulLoginTitleBar");
            if (sltbIndex != -1)
            {
                // Logs from the last '}' to the end; for example, 'a}b' logs '}b'. The user sees a
                // generic unavailable message instead.
                Debug.Log($"Shop Item failed: {description[(description.LastIndexOf('}'))..]}");
                errorDescription = "This item is currently not available.";
            }
            else
            {
                // "Timed out" must match exactly, while the web request exception name may appear
                // anywhere in the text.
                if (description == "Timed out" || description.Contains("UnityWebRequestException"))
                {
                    errorDescription = "Poor connection! Retry the action and Check your network.";
                }
                else if (description.Contains("HandleIncompleteUsernameException") || description.Contains("changename"))
                {
                    // For username errors, the name screen is opened when the command validates,
                    // and the raw description is still returned.
                    OpenNameScreenCommand command = new OpenNameScreenCommand(
                        100,
                        new string[]
                        {
                            "ME",
                        }
                    );

                    if (command.validate())
                    {
                        command.Execute();
                    }
                    errorDescription = description;
                }
                else if (description.Contains("An unexpected error occurred on a send"))
                {
                    errorDescription = "An unexpected error occurred. Please check your connection and try again.";
                }
                else
                {
                    errorDescription = (string)description;
                }
            }

            return errorDescription;
        }

        public GenericPopupHandler.PopupVariant GetButtonVariantBasedOnCharacters(string text, bool twoButtons)
        {
            // The text is not used, and only twoButtons decides; for example, false gives
            // OneButton.
            return (twoButtons ? GenericPopupHandler.PopupVariant.TwoButtons : GenericPopupHandler.PopupVariant.OneButton);
        }

        public void ShowGlyph(Vector3 pos)
        {
            popupGlyph.ShowGlyph(pos);
        }
    }
}
