/*
 * Drives one reusable popup panel. Callers pass text, button labels, callbacks and optional
 * sprites, or a PopupDetails bundle, and the overloads build on each other. The one-button
 * overload does the base work: it fully resets the panel, activates it, sets the Animator's "Open"
 * flag, fills in the header, buttons and image, and selects the first button for gamepad
 * navigation. Each button closes the popup before running its callback. Closing clears the
 * listeners and, by default, the texts and optional parts, and disabling the object also clears
 * the listeners.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GenericPopupHandler : MonoBehaviour
{
    /// <summary>
    /// OpenPopupFromPopupDetails does not read this value. It picks an overload from the bool
    /// callbacks, checkboxLabel, needsDetails and button2 instead.
    /// </summary>
    [Serializable]
    public enum PopupVariant
    {
        None,
        Small_OneButton,
        Small_TwoButtons,
        Medium_OneButton,
        Medium_TwoButtons,
        Large_OneButton,
        Large_Image_OneButton,
        Large_TwoButtons,
        Large_Image_TwoButtons,
        Error_Details,
        Checkbox,
        OneButton,
        TwoButtons,
        Auxiliary,
    }

    [Serializable]
    public class PopupHeaderIcon
    {
        public Sprite icon;
        public Vector2 size;

        /// <summary>
        /// SetHeader copies size straight into the custom header icon's sizeDelta, so these are the
        /// icon's dimensions in UI units.
        /// </summary>
        public PopupHeaderIcon(Sprite _icon, float _x, float _y)
        {
            icon = _icon;
            size = new Vector2(_x, _y);
        }
    }

    [Serializable]
    public partial class PopupDetails
    {
        public PopupVariant variant;
        public string header;
        public string message;
        public string button1;
        public UnityAction onButtonOneClick;
        public string button2;
        public UnityAction onButtonTwoClick;
        public Sprite displaySprite;
        public PopupHeaderIcon headerIcon;
        public string checkboxLabel;
        public UnityAction<bool> onButtonOneClickBool;
        public UnityAction<bool> onButtonTwoClickBool;
        public bool isError;
        public bool needsDetails;
        public Exception detailsException;

        /// <summary>
        /// The bool callbacks and checkboxLabel stay null, so OpenPopupFromPopupDetails skips the
        /// checkbox path. With button2 also null, this constructor leads to the one-button popup.
        /// </summary>
        public PopupDetails(PopupVariant _variant, string _header, string _message, string _button1, UnityAction _onButtonOneClick, Sprite _displaySprite = null, PopupHeaderIcon _headerIcon = null)
        {
            variant = _variant;
            header = _header;
            message = _message;
            button1 = _button1;
            onButtonOneClick = _onButtonOneClick;
            displaySprite = _displaySprite;
            needsDetails = false;
            headerIcon = _headerIcon;
        }

        /// <summary>
        /// displaySprite and headerIcon stay null here. If _needsDetails is false, the bundle falls
        /// through to the plain one-button popup and the exception is never shown.
        /// </summary>
        public PopupDetails(PopupVariant _variant, string _header, string _message, string _button1, UnityAction _onButtonOneClick, bool _needsDetails, Exception _detailsException)
        {
            needsDetails = _needsDetails;
            variant = _variant;
            header = _header;
            message = _message;
            button1 = _button1;
            onButtonOneClick = _onButtonOneClick;
            detailsException = _detailsException;
        }

        /// <summary>
        /// If _button2 is null or empty, OpenPopupFromPopupDetails opens the one-button popup and
        /// _onButtonTwoClick is dropped.
        /// </summary>
        public PopupDetails(PopupVariant _variant, string _header, string _message, string _button1, UnityAction _onButtonOneClick, string _button2, UnityAction _onButtonTwoClick, Sprite _displaySprite = null, PopupHeaderIcon _headerIcon = null)
        {
            variant = _variant;
            header = _header;
            message = _message;
            button1 = _button1;
            onButtonOneClick = _onButtonOneClick;
            button2 = _button2;
            onButtonTwoClick = _onButtonTwoClick;
            displaySprite = _displaySprite;
            needsDetails = false;
            headerIcon = _headerIcon;
        }

        /// <summary>
        /// Setting checkboxLabel or either bool callback is enough to send the bundle down the
        /// checkbox path.
        /// </summary>
        public PopupDetails(PopupVariant _variant, string _header, string _message, string _button1, UnityAction<bool> _onButtonOneClick, string _button2, UnityAction<bool> _onButtonTwoClick, string _checkboxLabel, PopupHeaderIcon _headerIcon = null)
        {
            variant = _variant;
            header = _header;
            message = _message;
            button1 = _button1;
            onButtonOneClickBool = _onButtonOneClick;
            button2 = _button2;
            onButtonTwoClickBool = _onButtonTwoClick;
            needsDetails = false;
            checkboxLabel = _checkboxLabel;
            headerIcon = _headerIcon;
        }
    }

    /// <summary>
    /// buttons and buttonTexts are matched by index: slot 0 is the first button and slot 1 the
    /// second.
    /// </summary>
    [Header("Popup Components")]
    [SerializeField] private Animator animator;
    [SerializeField] private TMP_Text popupText;
    [SerializeField] private Button[] buttons;
    [SerializeField] private TMP_Text[] buttonTexts;
    /// <summary>
    /// This object also holds the header's text as a child, and SetHeader finds it there.
    /// </summary>
    [SerializeField] private GameObject headerIcon;
    [SerializeField] private Image customHeaderIcon;
    [Header("Error Components")]
    [SerializeField] private Image displayImage;
    [SerializeField] private Button detailsButton;
    [Header("Checkbox Components")]
    [SerializeField] private TMP_Text checkboxText;
    [SerializeField] private Toggle checkbox;

    public void OnDisable()
    {
        // Only the listeners are dropped, so no old callback can fire while the popup is hidden;
        // the texts are left in place.
        ResetPopup(false);
    }

    /// <summary>Shows the popup with the message alone.</summary>
    public void OpenPopup(string message)
    {
        gameObject.SetActive(true);
        if (popupText != null) popupText.text = message;
        if (animator != null) animator.SetBool("Open", true);
    }

    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, Sprite displaySprite = null, PopupHeaderIcon headerSprite = null)
    {
        // The full reset hides the checkbox, details button, image and custom icon left over from
        // an earlier popup. Later overloads switch on only the parts they need.
        ResetPopup(true);
        OpenPopup(message);
        SetHeader(header, headerSprite);
        SetButton(0, button1, onButtonOneClick);
        // A null label hides the second button; the two-button overload sets it again afterwards.
        SetButton(1, null, null);
        SetDisplayImage(displaySprite);
        SetControllerNavAndBackAction(ButtonObject(0));
    }

    /// <summary>An error's popup: its details button (when asked for) shows the exception.</summary>
    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, bool needsDetails, Exception detailsException)
    {
        // The base overload has already hidden the details button. It comes back only when
        // needsDetails is true and an exception is given.
        OpenPopup(header, message, button1, onButtonOneClick);
        if (detailsButton == null) return;
        detailsButton.gameObject.SetActive(needsDetails && detailsException != null);
        // The listener is cleared before adding, so opening repeatedly never stacks callbacks.
        detailsButton.onClick.RemoveAllListeners();
        if (needsDetails && detailsException != null)
            detailsButton.onClick.AddListener(() => Handlers.CommonHandlers.UIHandlers.GlobalPanelsHandler.Instance.OpenErrorDetailsPanel(detailsException.ToString()));
    }

    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, string button2, UnityAction onButtonTwoClick, Sprite displaySprite = null, PopupHeaderIcon headerSprite = null)
    {
        OpenPopup(header, message, button1, onButtonOneClick, displaySprite, headerSprite);
        // This runs after the base overload has hidden button 1, so the second button shows only
        // when button2 is non-empty.
        SetButton(1, button2, onButtonTwoClick);
    }

    /// <summary>A prompt with a checkbox: each button hands its callback whether the box is ticked.</summary>
    public void OpenPopup(string header, string message, string button1, UnityAction<bool> onButtonOneClick, string button2, UnityAction<bool> onButtonTwoClick, string checkboxLabel, PopupHeaderIcon headerSprite = null)
    {
        // The lambdas read checkbox.isOn at click time, which is after SetButton's ClosePopup has
        // hidden the checkbox. Hiding its object does not change isOn. If no checkbox is assigned,
        // false is passed.
        OpenPopup(header, message, button1, () => onButtonOneClick?.Invoke(checkbox != null && checkbox.isOn), button2, () => onButtonTwoClick?.Invoke(checkbox != null && checkbox.isOn), (Sprite)null, headerSprite);
        if (checkboxText != null) checkboxText.text = checkboxLabel;
        if (checkbox != null)
        {
            // The box starts unticked on every open and is shown again after the base reset hid
            // it.
            checkbox.isOn = false;
            checkbox.gameObject.SetActive(true);
        }
    }

    public void OpenPopupFromPopupDetails(PopupDetails details)
    {
        // Paths are checked in order: checkbox, then error details, then two buttons, then one
        // button. For example, needsDetails true with button2 "No" opens the error popup and
        // ignores button2.
        if (details.onButtonOneClickBool != null || details.onButtonTwoClickBool != null || details.checkboxLabel != null)
            OpenPopup(details.header, details.message, details.button1, details.onButtonOneClickBool, details.button2, details.onButtonTwoClickBool, details.checkboxLabel, details.headerIcon);
        else if (details.needsDetails)
            OpenPopup(details.header, details.message, details.button1, details.onButtonOneClick, true, details.detailsException);
        else if (!string.IsNullOrEmpty(details.button2))
            OpenPopup(details.header, details.message, details.button1, details.onButtonOneClick, details.button2, details.onButtonTwoClick, details.displaySprite, details.headerIcon);
        else
            OpenPopup(details.header, details.message, details.button1, details.onButtonOneClick, details.displaySprite, details.headerIcon);
    }

    /// <summary>
    /// The popup is deactivated right after the Animator flag is cleared. Passing false keeps the
    /// texts and only drops the listeners.
    /// </summary>
    public void ClosePopup(bool resetAll = true)
    {
        if (animator != null) animator.SetBool("Open", false);
        gameObject.SetActive(false);
        ResetPopup(resetAll);
    }

    public bool IsOpen()
    {
        // This uses activeSelf, so the popup counts as open even when a parent object is inactive.
        return gameObject.activeSelf;
    }

    /// <summary>
    /// resetAll controls how much popup state is cleared: the buttons' listeners always, the texts,
    /// pictures, details and checkbox as well when set.
    /// </summary>
    private void ResetPopup(bool resetAll)
    {
        if (buttons != null)
            foreach (Button button in buttons)
                if (button != null) button.onClick.RemoveAllListeners();
        if (detailsButton != null) detailsButton.onClick.RemoveAllListeners();
        // Stopping here leaves the texts and optional parts as they were, as OnDisable relies on.
        if (!resetAll) return;
        if (popupText != null) popupText.text = string.Empty;
        if (buttonTexts != null)
            foreach (TMP_Text text in buttonTexts)
                if (text != null) text.text = string.Empty;
        if (detailsButton != null) detailsButton.gameObject.SetActive(false);
        if (displayImage != null) displayImage.gameObject.SetActive(false);
        if (customHeaderIcon != null) customHeaderIcon.gameObject.SetActive(false);
        if (checkbox != null) checkbox.gameObject.SetActive(false);
    }

    public void CopyPopupMessage()
    {
        // Copies the shown message to the system clipboard.
        if (popupText != null) GUIUtility.systemCopyBuffer = popupText.text;
    }
    
    /// <summary>The gamepad starts on the popup's first button.</summary>
    private void SetControllerNavAndBackAction(GameObject selectedObject)
    {
        if (selectedObject != null && UnityEngine.EventSystems.EventSystem.current != null)
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(selectedObject);
    }

    /// <summary>
    /// Returns null when the array is missing, the index is past its end, or the slot is empty.
    /// SetButton and the navigation selection then do nothing.
    /// </summary>
    private GameObject ButtonObject(int index) => buttons != null && index < buttons.Length && buttons[index] != null ? buttons[index].gameObject : null;

    /// <summary>A button shows with its label and closes the popup before its callback; with no label it hides.</summary>
    private void SetButton(int index, string label, UnityAction onClick)
    {
        GameObject button = ButtonObject(index);
        if (button == null) return;
        // The label and listener are still set when the button is hidden.
        button.SetActive(!string.IsNullOrEmpty(label));
        if (buttonTexts != null && index < buttonTexts.Length && buttonTexts[index] != null) buttonTexts[index].text = label;
        // Clearing first leaves exactly one listener from this open.
        buttons[index].onClick.RemoveAllListeners();
        buttons[index].onClick.AddListener(() =>
        {
            // Closing runs first because ClosePopup resets everything. If a callback opens another
            // popup on this handler, closing afterwards would wipe that new popup.
            ClosePopup();
            onClick?.Invoke();
        });
    }

    /// <summary>The header's text (held under the header icon's object) and its custom icon, sized as given.</summary>
    private void SetHeader(string header, PopupHeaderIcon headerSprite)
    {
        if (headerIcon != null)
        {
            // The header object shows when there is header text or an icon entry, even if that
            // entry has no sprite.
            headerIcon.SetActive(!string.IsNullOrEmpty(header) || headerSprite != null);
            // includeInactive is true, so the text is found even while its object is inactive.
            TMP_Text headerText = headerIcon.GetComponentInChildren<TMP_Text>(true);
            if (headerText != null) headerText.text = header;
        }
        if (customHeaderIcon == null) return;
        // The custom icon hides when there is no sprite. Sprite and size are applied only when
        // there is one.
        customHeaderIcon.gameObject.SetActive(headerSprite?.icon != null);
        if (headerSprite?.icon == null) return;
        customHeaderIcon.sprite = headerSprite.icon;
        customHeaderIcon.rectTransform.sizeDelta = headerSprite.size;
    }

    private void SetDisplayImage(Sprite displaySprite)
    {
        if (displayImage == null) return;
        // A null sprite hides the image and is still assigned.
        displayImage.gameObject.SetActive(displaySprite != null);
        displayImage.sprite = displaySprite;
    }
}
