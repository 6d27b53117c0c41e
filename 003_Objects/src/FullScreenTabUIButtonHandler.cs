/*
 * Unity UI component, also run in edit mode, that restyles a tab button for one of three button
 * types. For each type it writes a fixed set of shader floats into the materials of four images
 * (fill, feather, featherBorder, shadow), enables one of two icons, swaps the label font and
 * material, and sets whether the toggle takes input. Awake and Update both call UpdateButton, so
 * whatever buttonType holds is reapplied every frame, and each setter changes buttonType and
 * restyles at once. In play mode lockInButton freezes the current look.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public partial class FullScreenTabUIButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Chooses which style set UpdateButton applies. Because it is public, other code or the
    /// Inspector can change it directly, and the change shows on the next Update.
    /// </summary>
    [SerializeField] 
    public ButtonTypes buttonType;
    [SerializeField] 
    private bool isSelected;
    /// <summary>
    /// When true in play mode, UpdateButton returns before styling, so the button keeps the look it
    /// had last. UpdateButton clears this flag outside play mode whenever fill is assigned, so the
    /// lock never holds in the editor.
    /// </summary>
    [SerializeField] 
    private bool lockInButton;
    /// <summary>
    /// UpdateButton reads only the red channel of element 1, as the shadow hue offset for Normal
    /// buttons. The array therefore needs at least two entries before a Normal button is styled.
    /// </summary>
    [SerializeField] 
    Color[] colorLibrary;
    
    [SerializeField]private Toggle toggle;
    /// <summary>
    /// All four images get their own values for each button type and must be assigned, because
    /// UpdateButton uses them without null checks.
    /// </summary>
    [SerializeField]private Image fill;
    [SerializeField]private Image shadow;
    [SerializeField]private Image feather;
    [SerializeField]private Image featherBorder;
    
    /// <summary>
    /// UpdateButton enables exactly one of these two icons: the active icon for CTA, and the
    /// inactive icon for Normal and Inactive.
    /// </summary>
    [SerializeField]private Image activeIcon;
    [SerializeField]private Image inactiveIcon;
    
    /// <summary>
    /// Inactive buttons use the outline pair and the other two types use the normal pair. Both font
    /// fields are cast to TMP_FontAsset, so they must hold font assets or the cast throws.
    /// </summary>
    [SerializeField]private TMP_Asset outlineFont;
    [SerializeField]private Material outlineFontMaterial;
    [SerializeField]private TMP_Asset normalFont;
    [SerializeField]private Material normalFontMaterial;
    
    [SerializeField]private TextMeshProUGUI textObj;
    [SerializeField]private string text;
    
    [SerializeField]private string TranslationKey;

    /// <summary>
    /// Changes only the sprite. Whether the icon is visible is still decided by UpdateButton.
    /// </summary>
    public void SetActiveIconSprite(Sprite icon)
    {
        activeIcon.sprite = icon;
    }
    
    public void SetInActiveIconSprite(Sprite icon)
    {
        inactiveIcon.sprite = icon;
    }

    public void SetTranslationKey(string key)
    {
        TranslationKey = key;
    }
    public void SetText(string value)
    {
        text = value;
    }

    public bool GetIsSelected()
    {
        return isSelected;
    }

    /// <summary>
    /// Returns fill. If fill is unassigned, it first takes this GameObject's Toggle and the Image
    /// on that toggle's target graphic, and stores both. It throws if there is no Toggle or the
    /// Toggle has no target graphic.
    /// </summary>
    public Image GetBorder()
    {

        if (fill == null)
        {
            toggle = GetComponent<Toggle>();
            fill = toggle.targetGraphic.transform.GetComponent<Image>();
        }

        return fill;
    }
    
    public Image GetFeatherBorder()
    {
        return featherBorder;
    }
    
    public Toggle GetToggle()
    {
        return toggle;
    }
    
    public Image GetActiveIcon()
    {
        return activeIcon;
    }
    
    public Image GetInActiveIcon()
    {
        return inactiveIcon;
    }

    private void Awake()
    {
        // Styles the button as soon as it loads, before the first Update.
        UpdateButton();
    }

    void OnEnable()
    {
    }
    
    /// <summary>
    /// With ExecuteInEditMode this also runs in the editor, so Inspector edits to buttonType show
    /// without calling a setter.
    /// </summary>
    void Update()
    {
        UpdateButton();
    }
    
    public void UpdateButton()
    {
        // Outside play mode each call clones fill's material and gives each of the four images its
        // own clone, so edits never touch the shared asset.
        if (!Application.isPlaying)
        {
            // Cloning is skipped while fill is unassigned.
            if (fill != null)
            {
                lockInButton = false;
                // The fill material is copied, and the other three images each get a further copy
                // of that copy. Since no two images share an instance, their differing values
                // below don't overwrite one another.
                Material newObj = Object.Instantiate(fill.material);
                fill.material = newObj;
                shadow.material = Object.Instantiate(newObj);
                
                feather.material = Object.Instantiate(newObj);
                featherBorder.material = Object.Instantiate(newObj);
            }
        }
                
        // In play mode a locked button keeps both its current look and its interactable state.
        if (lockInButton)
        {
            return;
        }
        
        // These are three separate ifs, but buttonType holds one value, so at most one block runs.
        // For CTA, fill, feather and shadow get the same values, and featherBorder differs only in
        // _LCol2 and _LCol3.
        if (buttonType == ButtonTypes.CTA)
        {
            toggle.interactable = true;

            fill.material.SetFloat("_HueSource", 1);
            fill.material.SetFloat("_HueOffset", 0);
            fill.material.SetFloat("_SatAdj", 1);
            fill.material.SetFloat("_LCol1", 0.4470588f);
            fill.material.SetFloat("_LCol2", 0.7254902f);
            fill.material.SetFloat("_LCol3", 0.854902f);
            fill.material.SetFloat("_LAdj1", 1);
            fill.material.SetFloat("_LAdj2", 1);
            fill.material.SetFloat("_LAdj3", 1);
            
            feather.material.SetFloat("_HueSource", 1);
            feather.material.SetFloat("_HueOffset", 0);
            feather.material.SetFloat("_SatAdj", 1);
            feather.material.SetFloat("_LCol1", 0.4470588f);
            feather.material.SetFloat("_LCol2", 0.7254902f);
            feather.material.SetFloat("_LCol3", 0.854902f);
            feather.material.SetFloat("_LAdj1", 1);
            feather.material.SetFloat("_LAdj2", 1);
            feather.material.SetFloat("_LAdj3", 1);
            
            featherBorder.material.SetFloat("_HueSource", 1);
            featherBorder.material.SetFloat("_HueOffset", 0);
            featherBorder.material.SetFloat("_SatAdj", 1);
            featherBorder.material.SetFloat("_LCol1", 0.4470588f);
            featherBorder.material.SetFloat("_LCol2", 0.4470588f);
            featherBorder.material.SetFloat("_LCol3", 0.4470588f);
            featherBorder.material.SetFloat("_LAdj1", 1);
            featherBorder.material.SetFloat("_LAdj2", 1);
            featherBorder.material.SetFloat("_LAdj3", 1);
            
            shadow.material.SetFloat("_HueSource", 1);
            shadow.material.SetFloat("_HueOffset", 0);
            shadow.material.SetFloat("_SatAdj", 1);
            shadow.material.SetFloat("_LCol1", 0.4470588f);
            shadow.material.SetFloat("_LCol2", 0.7254902f);
            shadow.material.SetFloat("_LCol3", 0.854902f);
            shadow.material.SetFloat("_LAdj1", 1);
            shadow.material.SetFloat("_LAdj2", 1);
            shadow.material.SetFloat("_LAdj3", 1);

            activeIcon.enabled = true;
            inactiveIcon.enabled = false;
            textObj.font = (TMP_FontAsset)normalFont;
            textObj.fontSharedMaterial = normalFontMaterial;
        }
        
        // For Normal, fill and feather share values. featherBorder sets all three _LCol values to
        // 1. Shadow alone uses _HueSource 2, with non-1 _LAdj values.
        if (buttonType == ButtonTypes.Normal)
        {
            toggle.interactable = true;

            fill.material.SetFloat("_HueSource", 0);
            fill.material.SetFloat("_HueOffset", 0);
            fill.material.SetFloat("_SatAdj", 1);
            fill.material.SetFloat("_LCol1", 0.4470588f);
            fill.material.SetFloat("_LCol2", 0.4470588f);
            fill.material.SetFloat("_LCol3", 0.8431373f);
            fill.material.SetFloat("_LAdj1", 1);
            fill.material.SetFloat("_LAdj2", 1);
            fill.material.SetFloat("_LAdj3", 1);
            
            feather.material.SetFloat("_HueSource", 0);
            feather.material.SetFloat("_HueOffset", 0);
            feather.material.SetFloat("_SatAdj", 1);
            feather.material.SetFloat("_LCol1", 0.4470588f);
            feather.material.SetFloat("_LCol2", 0.4470588f);
            feather.material.SetFloat("_LCol3", 0.8431373f);
            feather.material.SetFloat("_LAdj1", 1);
            feather.material.SetFloat("_LAdj2", 1);
            feather.material.SetFloat("_LAdj3", 1);
            
            featherBorder.material.SetFloat("_HueSource", 0);
            featherBorder.material.SetFloat("_HueOffset", 0);
            featherBorder.material.SetFloat("_SatAdj", 1);
            featherBorder.material.SetFloat("_LCol1", 1f);
            featherBorder.material.SetFloat("_LCol2", 1f);
            featherBorder.material.SetFloat("_LCol3", 1f);
            featherBorder.material.SetFloat("_LAdj1", 1);
            featherBorder.material.SetFloat("_LAdj2", 1);
            featherBorder.material.SetFloat("_LAdj3", 1);
            
            shadow.material.SetFloat("_HueSource", 2);
            // Throws if colorLibrary is null or has fewer than two entries. For example, a red of
            // 0.25 becomes a hue offset of 0.25.
            shadow.material.SetFloat("_HueOffset", colorLibrary[1].r);
            shadow.material.SetFloat("_SatAdj", 1);
            shadow.material.SetFloat("_LCol1", 0.5019608f);
            shadow.material.SetFloat("_LCol2", 0.3490196f);
            shadow.material.SetFloat("_LCol3", 0.7411765f);
            shadow.material.SetFloat("_LAdj1", 0.7058823f);
            shadow.material.SetFloat("_LAdj2", 0.6392157f);
            shadow.material.SetFloat("_LAdj3", 0.8627451f);
            
            activeIcon.enabled = false;
            inactiveIcon.enabled = true;
            
            textObj.font = (TMP_FontAsset)normalFont;
            textObj.fontSharedMaterial = normalFontMaterial;
        }

        // For Inactive, the toggle stops taking input and fill and feather get _SatAdj 0.
        // featherBorder sets all three _LCol values to 0, and shadow sets all three to 0.239761.
        if (buttonType == ButtonTypes.Inactive)
        {
            toggle.interactable = false;

            fill.material.SetFloat("_HueSource", 1);
            fill.material.SetFloat("_HueOffset", 0);
            fill.material.SetFloat("_SatAdj", 0);
            fill.material.SetFloat("_LCol1", 0.3333333f);
            fill.material.SetFloat("_LCol2", 0.3490196f);
            fill.material.SetFloat("_LCol3", 0.3215686f);
            fill.material.SetFloat("_LAdj1", 1);
            fill.material.SetFloat("_LAdj2", 1);
            fill.material.SetFloat("_LAdj3", 1);
            
            feather.material.SetFloat("_HueSource", 1);
            feather.material.SetFloat("_HueOffset", 0);
            feather.material.SetFloat("_SatAdj", 0);
            feather.material.SetFloat("_LCol1", 0.3333333f);
            feather.material.SetFloat("_LCol2", 0.3490196f);
            feather.material.SetFloat("_LCol3", 0.3215686f);
            feather.material.SetFloat("_LAdj1", 1);
            feather.material.SetFloat("_LAdj2", 1);
            feather.material.SetFloat("_LAdj3", 1);
            
            featherBorder.material.SetFloat("_HueSource", 0);
            featherBorder.material.SetFloat("_HueOffset", 0);
            featherBorder.material.SetFloat("_SatAdj", 1);
            featherBorder.material.SetFloat("_LCol1", 0);
            featherBorder.material.SetFloat("_LCol2", 0);
            featherBorder.material.SetFloat("_LCol3", 0);
            featherBorder.material.SetFloat("_LAdj1", 1);
            featherBorder.material.SetFloat("_LAdj2", 1);
            featherBorder.material.SetFloat("_LAdj3", 1);
            
            shadow.material.SetFloat("_HueSource", 0);
            shadow.material.SetFloat("_HueOffset", 0);
            shadow.material.SetFloat("_SatAdj", 1);
            shadow.material.SetFloat("_LCol1", 0.239761f);
            shadow.material.SetFloat("_LCol2", 0.239761f);
            shadow.material.SetFloat("_LCol3", 0.239761f);
            shadow.material.SetFloat("_LAdj1", 1f);
            shadow.material.SetFloat("_LAdj2", 1f);
            shadow.material.SetFloat("_LAdj3", 1f);
            
            activeIcon.enabled = false;
            inactiveIcon.enabled = true;
            
        textObj.font = (TMP_FontAsset)outlineFont;
        textObj.fontSharedMaterial = outlineFontMaterial;
        }

        if (!Application.isPlaying)
        {
            // Turning the shadow's GameObject off and on again runs its disable and enable
            // callbacks after the new materials are written. This happens only outside play mode.
            shadow.gameObject.SetActive(false);
            shadow.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Records the state read back by GetIsSelected and restyles at once instead of waiting for the
    /// next Update.
    /// </summary>
    public void SelectButton(bool status)
    {
        isSelected = status;
        UpdateButton();
    }
    
    /// <summary>
    /// Passing false always sets Normal, not the previous type. For example, a CTA button that is
    /// disabled and then re-enabled ends up Normal.
    /// </summary>
    public void SetInactive(bool status)
    {
        if (status)
        {
            buttonType = ButtonTypes.Inactive;
            UpdateButton();
            return;
        }
        buttonType = ButtonTypes.Normal;
        UpdateButton();
    }

    public void SetCTA()
    {
        buttonType = ButtonTypes.CTA;
        UpdateButton();
    }

    public void SetNormal()
    {
        buttonType = ButtonTypes.Normal;
        UpdateButton();
    }

    /// <summary>
    /// Unity serializes buttonType by its integer value (CTA 0, Normal 1, Inactive 2), so
    /// reordering these members changes saved buttons.
    /// </summary>
    public enum ButtonTypes
    {
        CTA,
        Normal,
        Inactive
    }
}
