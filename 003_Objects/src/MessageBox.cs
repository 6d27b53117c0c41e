using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's question box: a title, a message and up to two answer buttons plus a cancel button;
/// an answer runs its action and closes the box.
/// </summary>
public class MessageBox : Singleton<MessageBox>
{
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI messageText;
    [SerializeField] private Button button1;
    [SerializeField] private TextMeshProUGUI button1Text;
    [SerializeField] private Button button2;
    [SerializeField] private TextMeshProUGUI button2Text;
    [SerializeField] private Button cancelButton;

    /// <summary>Lets the answer button (1 or 2) be pressed or not.</summary>
    public void SetButtonState(int button, bool interactable)
    {
        Button target = button == 1 ? button1 : button2;
        if (target != null)
            target.interactable = interactable;
    }

    /// <summary>Fills the box: texts, the answers' labels and actions, and which buttons show.</summary>
    public void InitializeFields(string title, string message, string button1Label, Action button1Action, string button2Label, Action button2Action,
        bool showCancel = false, bool showButton1 = true, bool showButton2 = false)
    {
        if (titleText != null) titleText.text = title;
        if (messageText != null) messageText.text = message;
        if (button1Text != null) button1Text.text = button1Label;
        if (button2Text != null) button2Text.text = button2Label;

        SetUpButton(button1, showButton1, button1Action);
        SetUpButton(button2, showButton2, button2Action);
        SetUpButton(cancelButton, showCancel, null);
    }

    private void SetUpButton(Button button, bool show, Action action)
    {
        if (button == null)
            return;

        button.gameObject.SetActive(show);
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            action?.Invoke();
            gameObject.SetActive(false);
        });
    }
}
