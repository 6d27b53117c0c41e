/*
 * Draws a button made of several images (border, fill, inner shadow, highlight, icons, text and
 * three object groups) from two fields: buttonType and isSelected. Every public setter changes one
 * of these fields and then calls UpdateButton. UpdateButton first shows or hides all parts, then
 * applies the colors, sprites and interactability for the type. With ExecuteInEditMode, Update
 * redraws every frame outside play mode, so Inspector edits show at once. colorLibrary indexes 0
 * to 4 feed the fill, inner shadow, border, highlight and CTA inner shadow.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static HelperCore;
using Coffee.UIEffects;
using Managers;

[ExecuteInEditMode]
public partial class ModularUIButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Hide has no case in UpdateButton, so for that type only the visibility pass runs and it
    /// hides every part.
    /// </summary>
    public enum ButtonTypes
    {
        CTA,
        Normal,
        Inactive,
        Hide,
    }

    [Separator("Button Sprites", true)]
    [SerializeField] private Sprite borderSelected;
    [SerializeField] private Sprite borderNotSelected;
    [SerializeField] private Sprite fillMiddle;
    [SerializeField] private Sprite fillSide;
    [SerializeField] private Sprite fillSideBorder;
    [SerializeField] private Sprite fillSideBorderSelected;

    [Separator("Button UI", true)]
    [SerializeField] private Image fill;
    [SerializeField] private Image border;
    [SerializeField] private Image innerShadow;
    [SerializeField] private Image highlight;
    [SerializeField] private Image selectedIcon;
    [SerializeField] private Image normalIcon;
    [SerializeField] private Image normalIconShadow;
    [SerializeField] public Button button;

    [Separator("Text Font", true)]
    [SerializeField] private TMP_Asset outlineFont;
    [SerializeField] private TMP_Asset normalFont;
    [SerializeField] public string text;
    [SerializeField] public string TranslationKey;
    [SerializeField] private TextMeshProUGUI textObj;

    [Separator("Button Options", true)]
    public ButtonTypes buttonType;
    [SerializeField] private bool isSelected;
    [SerializeField] private bool isSide;
    [SerializeField] private bool isIcon;
    [SerializeField] private bool lockInButton = false;
    [SerializeField] private GameObject[] selectedObjs;
    [SerializeField] private GameObject[] nonSelectedObjs;
    [SerializeField] private GameObject[] inactiveObjs;

    [Separator("Color Library", true)]
    public Color[] colorLibrary;
    
    [Separator("Color Overrides", true)]
    public string[] colorThemeOverrides;
    [SerializeField] private Color selectedFontColor;
    [SerializeField] private Color normalFontColor;
    [SerializeField] private Color borderColorCTAOverride;
    
    [Separator("Sound", true)]
    [SerializeField] 
    private ESoundUI clickedSound;

    public bool GetIsSelected() => isSelected;
    public Image GetBorder() => border;
    public Image GetFill() => fill;
    public Image GetHighlight() => highlight;
    public Button GetButton() => button;

    public void SetText(string value) => textObj.SetText(value);
    
    /// <summary>
    /// Adds the click sound once per instance. OnDestroy then removes every listener on this
    /// Button, including those added by other scripts.
    /// </summary>
    void Awake()
    {
        button.onClick.AddListener(() => SoundManager.Ins.PlayOneShot(clickedSound, true));
    }

    void Start()
    {
        UpdateButton();
    }

    void Update()
    {
        // Only outside play mode; in play mode, the visuals change only through the setters.
        if (!Application.isPlaying)
            UpdateButton();
    }

    private void OnDestroy()
    {
        button.onClick.RemoveAllListeners();
    }

    ///<summary>
    /// Sets the selection state of the button
    ///</summary>
    public void SelectButton(bool status)
    {
        isSelected = status;
        UpdateButton();
    }

    /// <summary>
    /// Toggles the Selecting of button
    /// </summary>
    public void ToggleSelect()
    {
        isSelected = !isSelected;
        UpdateButton();
    }

    /// <summary>
    /// Sets the button's state to inactive
    /// </summary>
    public void SetInactive(bool status)
    {
        // A Hide button keeps its type. Otherwise, for example, SetInactive(false) on a CTA button
        // turns it into a Normal button; SetInactiveCTA restores CTA instead.
        ButtonTypes type = status ? ButtonTypes.Inactive : ButtonTypes.Normal;

        if (buttonType != ButtonTypes.Hide) buttonType = type;

        UpdateButton();
    }
    
    /// <summary>
    /// Sets the button's state to CTA
    /// </summary>
    public void SetInactiveCTA(bool status)
    {
        ButtonTypes type = status ? ButtonTypes.Inactive : ButtonTypes.CTA;

        if (buttonType != ButtonTypes.Hide) buttonType = type;

        UpdateButton();
    }
    
    /// <summary>
    /// Sets the button's state to Normal
    /// </summary>
    public void SetInactiveNormal(bool status)
    {
        ButtonTypes type = status ? ButtonTypes.Inactive : ButtonTypes.Normal;

        if (buttonType != ButtonTypes.Hide) buttonType = type;

        UpdateButton();
    }

    /// <summary>
    /// Sets the button's state to CTA
    /// </summary>
    public void SetCTA()
    {
        buttonType = ButtonTypes.CTA;
        UpdateButton();
    }

    /// <summary>
    /// Sets the button's state to Normal
    /// </summary>
    public void SetNormal()
    {
        buttonType = ButtonTypes.Normal;
        UpdateButton();
    }


    /// <summary>
    /// Forcefully updates the button's visual based on its status
    /// </summary>
    public void UpdateButton()
    {
        // Runs first for every type, so every part and group is shown unless the type is Hide;
        // the switch below then turns off the groups its type hides.
        UpdateButtonVisualOnSelected(buttonType);

        // isSelected only affects the Normal case, and there both branches set fill.sprite to
        // fillSide; SetSelectedSprites reads isSide and isIcon, not isSelected.
        switch (buttonType)
        {
                
            case ButtonTypes.Normal:
                border.enabled = true;
                border.sprite = borderNotSelected;
                border.color = colorLibrary[2];
                fill.color = colorLibrary[0];
                highlight.color = colorLibrary[3];
                innerShadow.color = colorLibrary[1];
                textObj.color = normalFontColor;
                textObj.font = normalFont as TMP_FontAsset;

                SetNormalIcon(isIcon);

                fill.sprite = fillSide;
                    

                if (isSelected)
                {
                    fill.sprite = fillSide;
                }

                // Both groups are turned off here, after the visibility pass at the start of
                // UpdateButton has shown every group.
                SetGroupActive(nonSelectedObjs, false);
                SetGroupActive(inactiveObjs, false);
                

                button.interactable = true;

                SetSelectedSprites(false);

                break;

            // The CTA case never hides a group, so all three groups stay active from the
            // visibility pass. The border ends with the selected sprite in its override color, and
            // the fill is set to white.
            case ButtonTypes.CTA:

                border.enabled = true;

                border.sprite = borderNotSelected;
                border.color = borderColorCTAOverride;
                border.sprite = borderSelected;

                innerShadow.color = colorLibrary[4];

                textObj.color = selectedFontColor;

                SetSelectedSprites(true);

                fill.color = Color.white;
                
                button.interactable = true;

                break;
            // Hides the border and the non-selected group and shows the inactive group; the
            // selected group stays active from the visibility pass. The Button stops taking
            // clicks.
            case ButtonTypes.Inactive:
                border.enabled = false;
                fill.color = C_MOD_DISABLE_FADE;
                textObj.color = C_MOD_DISABLE;

                border.sprite = borderSelected;
                border.color = C_MOD_UI_WHITE;

                innerShadow.color = new Color(1, 1, 1, 0);

                SetGroupActive(nonSelectedObjs, false);
                SetGroupActive(inactiveObjs, true);
                
                SetSelectedSprites(false);

                button.interactable = false;

                break;
        }
    }

    #region MAIN
    
    /// <summary>
    /// Every part and every group gets the same active flag. The switch in UpdateButton then
    /// narrows which groups stay on.
    /// </summary>
    void UpdateButtonVisualOnSelected(ButtonTypes buttonTypes)
    {
        bool active = buttonTypes != ButtonTypes.Hide;
        border.gameObject.SetActive(active);
        fill.gameObject.SetActive(active);
        innerShadow.gameObject.SetActive(active);
        highlight.gameObject.SetActive(active);
        selectedIcon.gameObject.SetActive(active);
        normalIcon.gameObject.SetActive(active);
        textObj.gameObject.SetActive(active);
        foreach (var obj in selectedObjs)
        {
            obj.SetActive(active);
        }
        foreach (var obj in nonSelectedObjs)
        {
            obj.SetActive(active);
        }
        foreach (var obj in inactiveObjs)
        {
            obj.SetActive(active);
        }
    }

    void SetNormalIcon(bool enable)
    {
        normalIcon.enabled = enable;
        normalIconShadow.enabled = enable;
    }
    
    /// <summary>
    /// Like the one-argument overload, but it also tints the normal icon; the shadow keeps its
    /// color.
    /// </summary>
    void SetNormalIcon(bool enable, Color color)
    {
        normalIcon.enabled = enable;
        normalIcon.color = color;
        
        normalIconShadow.enabled = enable;
    }

    /// <summary>
    /// Set the new UI image for this button
    /// </summary>
    public void SetAllIcons(Sprite newIconFill, Sprite newIconStroke)
    {
        var trans =
            transform.GetChild(1).GetChild(0);
        selectedIcon = trans.GetChild(0).GetComponent<Image>();
        normalIcon = trans.GetChild(1).GetComponent<Image>();
        normalIconShadow = trans.GetChild(2).GetComponent<Image>();

        selectedIcon.sprite = newIconFill;
        normalIcon.sprite = newIconStroke;
        normalIconShadow.sprite = newIconStroke;
    }

    /// <summary>
    /// Stores the key and fallback, then finds the text at child 3 only if no reference is set, and
    /// shows the localized entry.
    /// </summary>
    public void SetTextObj(string translation, string fallback)
    {
        this.TranslationKey = translation;
        this.text = fallback;
        
        if (textObj == null)
            textObj = transform.GetChild(3).GetComponent<TextMeshProUGUI>();

        textObj.SetText(LocalizationManager.Ins.GetEntry(translation, fallback));
    }

    /// <summary>
    /// Icon buttons put one sprite on both highlight and border. For other buttons, only side
    /// buttons use fillSide when selected; for example, isSide false with selected true still gives
    /// fillMiddle.
    /// </summary>
    void SetSelectedSprites(bool selected)
    {
        if (isIcon)
        {
            highlight.sprite = border.sprite = selected ? fillSideBorderSelected : fillSideBorder;
            return;
        }
        
        var sprite = selected ? fillSide : fillMiddle;
        highlight.sprite = (isSide) ? sprite : fillMiddle;
    }

    void SetGroupActive(GameObject[] objs, bool active)
    {
        foreach (var obj in objs)
        {
            obj.SetActive(active);
        }
    }

    /// <summary>
    /// Stores the color and applies it at once only where it has a live target: index 2 goes to the
    /// border, index 4 to the inner shadow, and indexes 3 and 8 go to the highlight and text only
    /// for a Normal button. Indexes 0 and 1 take effect on the next UpdateButton.
    /// </summary>
    public void OverrideColorLibrary(int index, Color color)
    {
        colorLibrary[index] = color;

        if (index == 2) border.color = color;

        if (index == 3)
        {
            if (buttonType == ButtonTypes.Normal) highlight.color = color;
        }

        if (index == 4) innerShadow.color = color;

        if (index == 8)
        {
            if (buttonType == ButtonTypes.Normal)
            {
                textObj.color = color;
            }
        }
    }

    #endregion
}
