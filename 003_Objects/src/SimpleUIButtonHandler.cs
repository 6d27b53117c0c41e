/*
 * Configures a UI button from the inspector with a button type, a press sound, a fill image, a
 * selected flag, colour overrides, a text label and a translation key. ExecuteInEditMode makes its
 * Unity callbacks also run in the editor.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[ExecuteInEditMode()]
public partial class SimpleUIButtonHandler : MonoBehaviour
{
    [SerializeField]
    public ButtonTypes buttonType;

    [SerializeField]
    public ESoundUI pressedSound;

    [SerializeField]
    protected Image fill;

    [SerializeField]
    protected bool isSelected;

    [SerializeField]
    protected Color[] colorLibrary;

    [SerializeField]
    protected Color selectedColorOverride;

    [SerializeField]
    protected Color selectedBorderOverride;

    [SerializeField]
    protected Color normalBorderOverride;

    [SerializeField]
    protected TextMeshProUGUI textObj;

    [SerializeField]
    public string TranslationKey;
    public bool AllowResizing;

    public string text;

    public enum ButtonTypes
    {
        CTA,
        Normal,
        Inactive
    }
}
