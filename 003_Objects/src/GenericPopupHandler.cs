using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class GenericPopupHandler : MonoBehaviour
{
    /// <summary>
    /// Layout chosen for a popup; None is the first member and so the default value of a
    /// PopupDetails.variant left unset.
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

    /// <summary>
    /// Header icon sprite with an explicit size; the constructor packs the two floats into a
    /// Vector2.
    /// </summary>
    [Serializable]
    public class PopupHeaderIcon
    {
        public Sprite icon;
        public Vector2 size;

        /// <summary>
        /// For example, (sprite, 64, 32) gives a size of (64, 32).
        /// </summary>
        public PopupHeaderIcon(Sprite _icon, float _x, float _y)
        {
            icon = _icon;
            size = new Vector2(_x, _y);
        }
    }

    /// <summary>
    /// Bundle of everything one popup needs. Which fields are filled depends on the constructor
    /// used, so readers should check the fields that match variant.
    /// </summary>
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
        /// One-button constructor: button2, onButtonTwoClick and detailsException stay null, and
        /// needsDetails is false.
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
        /// Error constructor: leaves displaySprite, headerIcon, button2 and both bool callbacks at
        /// their defaults, so the popup gets one button and no image or header icon.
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
        /// Two-button constructor: same as the one-button form plus a second label and callback;
        /// the bool callbacks and checkboxLabel stay null.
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
        /// Checkbox constructor: button callbacks take bool and fill onButtonOneClickBool and
        /// onButtonTwoClickBool, while the plain UnityAction fields stay null.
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

    [Header("Popup Components")]
    [SerializeField] private Animator animator;
    [SerializeField] private TMP_Text popupText;
    /// <summary>
    /// buttons and buttonTexts are separate arrays and are expected to line up by index.
    /// </summary>
    [SerializeField] private Button[] buttons;
    [SerializeField] private TMP_Text[] buttonTexts;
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
    }

    public void OpenPopup(string message)
    {
    }

    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, Sprite displaySprite = null, PopupHeaderIcon headerSprite = null)
    {
    }

    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, bool needsDetails, Exception detailsException)
    {
    }

    public void OpenPopup(string header, string message, string button1, UnityAction onButtonOneClick, string button2, UnityAction onButtonTwoClick, Sprite displaySprite = null, PopupHeaderIcon headerSprite = null)
    {
    }

    public void OpenPopup(string header, string message, string button1, UnityAction<bool> onButtonOneClick, string button2, UnityAction<bool> onButtonTwoClick, string checkboxLabel, PopupHeaderIcon headerSprite = null)
    {
    }

    public void OpenPopupFromPopupDetails(PopupDetails details)
    {
    }

    /// <summary>
    /// resetAll is passed on to ResetPopup and defaults to true.
    /// </summary>
    public void ClosePopup(bool resetAll = true)
    {
    }

    public bool IsOpen()
    {
        return false;
    }

    /// <summary>
    /// resetAll controls how much popup state is cleared.
    /// </summary>
    private void ResetPopup(bool resetAll)
    {
    }

    public void CopyPopupMessage()
    {
    }
    
    private void SetControllerNavAndBackAction(GameObject selectedObject)
    {
    }
}
