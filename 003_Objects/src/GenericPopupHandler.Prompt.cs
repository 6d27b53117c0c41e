using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The popup as the global panels set it up: a prompt of one or two buttons, and the details
/// under the names the panels give them.
/// </summary>
public partial class GenericPopupHandler
{
    public partial class PopupDetails
    {
        /// <summary>Empty details, filled by field (for a popup opened on the next update).</summary>
        public PopupDetails()
        {
        }

        public string popupHeader { get => header; set => header = value; }
        public string popupDescription { get => message; set => message = value; }
        public string button1Text { get => button1; set => button1 = value; }
        public UnityAction button1Callback { get => onButtonOneClick; set => onButtonOneClick = value; }
        public string button2Text { get => button2; set => button2 = value; }
        public UnityAction button2Callback { get => onButtonTwoClick; set => onButtonTwoClick = value; }
        public UnityAction<bool> button1CallbackCheckbox { get => onButtonOneClickBool; set => onButtonOneClickBool = value; }
        public UnityAction<bool> button2CallbackCheckbox { get => onButtonTwoClickBool; set => onButtonTwoClickBool = value; }
    }

    /// <summary>Opens the popup as a one-button prompt.</summary>
    public void SetupPrompt(string header, string description, string button1Text, UnityAction button1Callback = null,
        PopupHeaderIcon headerIcon = null, Sprite displaySprite = null) =>
        OpenPopup(header, description, button1Text, button1Callback, displaySprite, headerIcon);

    /// <summary>Opens the popup as a two-button prompt.</summary>
    public void SetupPrompt(string header, string description, string button1Text, UnityAction button1Callback,
        string button2Text, UnityAction button2Callback, PopupHeaderIcon headerIcon = null, Sprite displaySprite = null) =>
        OpenPopup(header, description, button1Text, button1Callback, button2Text, button2Callback, displaySprite, headerIcon);
}
