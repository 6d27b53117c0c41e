/*
 * Unity UI component, also run in edit mode, that colors a map button from fixed entries of a
 * Color array according to one of three private button types. Awake and every Update reapply the
 * look. Each type gives fill and NameFrame one color and shadow another, chooses which icon is
 * enabled, and swaps the label font. lockInButton stops all restyling, and the setters change the
 * type and restyle immediately.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class GameMapButtonHandlerUI : MonoBehaviour
{
    [SerializeField] 
    ButtonTypes buttonType;
    [SerializeField] 
    private bool isSelected;
    [SerializeField] 
    private bool lockInButton;
    /// <summary>
    /// UpdateButton reads fixed indexes: 2 and 5 for CTA, 0 and 3 for Normal, 6 and 7 for Inactive.
    /// All three types therefore need at least eight entries.
    /// </summary>
    [SerializeField] 
    Color[] colorLibrary;
    
    [SerializeField]private Image fill;
    [SerializeField]private Image shadow;
    
    [SerializeField]private Image activeIcon;
    [SerializeField]private Image inactiveIcon;
    
    [SerializeField]private Image NameFrame;
    
    [SerializeField]private TMP_Asset outlineFont;
    [SerializeField]private TMP_Asset normalFont;
    
    [SerializeField]private TextMeshProUGUI textObj;
    [SerializeField]private string text;
    
    [SerializeField]private string TranslationKey;
    

    private void Awake()
    {
        UpdateButton();
    }
    
    void Update()
    {
        UpdateButton();
    }
    
    public void UpdateButton()
    {
        // A locked button keeps its last colors, icons and font, in both play mode and edit mode.
        if (lockInButton)
        {
            return;
        }
        
        if (buttonType == ButtonTypes.CTA)
        {
            fill.color = colorLibrary[2];
            NameFrame.color = colorLibrary[2];
            shadow.color = colorLibrary[5];
            
            activeIcon.enabled = true;
            inactiveIcon.enabled = false;
            textObj.font = (TMP_FontAsset)normalFont;
        }

        if (buttonType == ButtonTypes.Normal)
        {
            fill.color = colorLibrary[0];
            NameFrame.color = colorLibrary[0];
            shadow.color = colorLibrary[3];
            
            activeIcon.enabled = false;
            inactiveIcon.enabled = true;
            textObj.font = (TMP_FontAsset)normalFont;
        }

        if (buttonType == ButtonTypes.Inactive)
        {
            fill.color = colorLibrary[6];
            NameFrame.color = colorLibrary[6];
            shadow.color = colorLibrary[7];
            
            activeIcon.enabled = false;
            inactiveIcon.enabled = true;
            textObj.font = (TMP_FontAsset)outlineFont;
        }
    }

    public void SelectButton(bool status)
    {
        isSelected = status;
        UpdateButton();
    }
    
    /// <summary>
    /// Passing false always sets Normal, so a CTA button that is disabled and then re-enabled comes
    /// back as Normal.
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
	/// Forces the active icon's alpha to 1 and keeps its RGB, so a sprite set on an icon that was
	/// transparent becomes visible.
	/// </summary>
	public void SetSprite(Sprite sprite)
	{
		activeIcon.sprite = sprite;

		Color color = activeIcon.color;
		color.a = 1;
		activeIcon.color = color;
	}

	public Sprite GetIconSprite()
	{
		return activeIcon.sprite;
	}

	/// <summary>
	/// Private, so buttonType can be set only through the Inspector or the setters in this class.
	/// </summary>
	private enum ButtonTypes
    {
        CTA,
        Normal,
        Inactive
    }
}
