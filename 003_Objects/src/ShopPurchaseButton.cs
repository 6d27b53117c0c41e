/*
 * Wraps one UI Button with its label, image and highlight so shop cards can set the text, toggle
 * interactability and read that state back. SetListener adds a new listener on every call without
 * removing earlier ones, and a null action simply does nothing when clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopPurchaseButton : MonoBehaviour
{
    [Header("Button")]
    [SerializeField]
    private Sprite[] buttonSprites;
    [SerializeField]
    private TMP_Text buttonText;
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Image highlight;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    public void SetListener(Action action)
    {
        button.onClick.AddListener(() => action?.Invoke());
    }

    public bool GetInteractableState()
    {
        return button.interactable;
    }

    public void SetInteractable(bool _enable)
    {
        button.interactable = _enable;
    }

    public void SetText(string _text)
    {
        buttonText.text = _text;
    }

    public Button GetButton()
    {
        return button;
    }
    
    public Image GetHighlight()
    {
        return highlight;
    }
}
