/*
 * Restyles a main-menu button from its MainMenuButtonParameters every frame, and in the editor too
 * because of ExecuteInEditMode. The size picks the layout branch, and the type picks which
 * colorLibrary entries go to the fill, shadow, feather and text, with isTilted and isSelected
 * choosing the highlighted variant. masterMainTextOverride works as a latch, so the
 * LocalizeAutoFontSize font swap happens once per switch between Secondary and the two Main sizes
 * rather than every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MainButtonController : MonoBehaviour
{
    [SerializeField] private MainMenuButtonParameters buttonParameters;
    [SerializeField] public ESoundUI pressedSound;
    [SerializeField] private Image fillColor;
    [SerializeField] private Image shadowColor;
    [SerializeField] private Image featherColor;
    [SerializeField] private Image borderColor;
    [SerializeField] private GameObject feathers;
    [SerializeField] private TextMeshProUGUI[] textObjs;
    /// <summary>
    /// Indexed up to 16 in Update, so it needs at least 17 entries.
    /// </summary>
    [SerializeField] private Color[] colorLibrary;
    [SerializeField] private TMP_Asset outlineFont;
    [SerializeField] private TMP_Asset noOutlineFont;

    /// <summary>
    /// True after a Secondary font swap, false after a Main or MainSmall one; each branch swaps
    /// only when the flag shows the other kind of size applied last.
    /// </summary>
    [SerializeField] private bool masterMainTextOverride = false;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    void Update()
    {
        // Without parameters nothing is styled, which also covers a freshly added component in the
        // editor.
        if (buttonParameters == null) return;

        // Main hides the border group and shows feathers as the parameter says.
        if (buttonParameters.size == MainMenuButtonParameters.buttonSize.Main)
        {
            if (masterMainTextOverride && TryGetComponent(out LocalizeAutoFontSize localizeMainText))
            {
                masterMainTextOverride = false;

                localizeMainText.Color = Color.white;
                localizeMainText.MaxFontSize = 35;
                localizeMainText.ChangeFont(outlineFont.name);
            }

            borderColor.transform.parent.gameObject.SetActive(false);
            feathers.gameObject.SetActive(buttonParameters.feathers);

            switch (buttonParameters.type)
            {
                case MainMenuButtonParameters.buttonType.CTA:
                    // CTA fill uses entry 1 when tilted or selected, otherwise entry 0.
                    fillColor.color = buttonParameters.isTilted ? colorLibrary[1] :
                        buttonParameters.isSelected ? colorLibrary[1] :
                        colorLibrary[0];

                    // Colours already matching are skipped, avoiding a write every frame.
                    if (featherColor.color != colorLibrary[1]) featherColor.color = colorLibrary[1];

                    shadowColor.color = colorLibrary[5];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[2]) textObj.color = colorLibrary[2];
                    }

                    break;

                case MainMenuButtonParameters.buttonType.Normal:
                    // Normal fill uses entry 3 when tilted or selected, otherwise a theme colour
                    // from TweaksMainWeek4 or TweaksGeneral.
                    fillColor.color = buttonParameters.isTilted || buttonParameters.isSelected ?
                        colorLibrary[3] :
                        TweaksMainWeek4.isCCO ? TweaksMainWeek4.ColorPalette[5] : TweaksGeneral.PlayMakerColor;

                    if (featherColor.color != Color.white) featherColor.color = Color.white;

                    shadowColor.color = colorLibrary[4];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[2]) textObj.color = colorLibrary[2];
                    }

                    break;

                case MainMenuButtonParameters.buttonType.Inactive:
                    // Inactive ignores isSelected: entry 4 when tilted, otherwise white, with
                    // entry 6 for text.
                    fillColor.color = buttonParameters.isTilted ?
                        colorLibrary[4] : Color.white;

                    if (featherColor.color != Color.white) featherColor.color = Color.white;

                    shadowColor.color = colorLibrary[7];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[6]) textObj.color = colorLibrary[6];
                    }

                    break;
            }
        }
        else if (buttonParameters.size == MainMenuButtonParameters.buttonSize.MainSmall)
        {
            // MainSmall caps text at 25 points instead of 35 and never shows feathers.
            if (masterMainTextOverride && TryGetComponent(out LocalizeAutoFontSize localizeMainText))
            {
                masterMainTextOverride = false;

                localizeMainText.Color = Color.white;
                localizeMainText.MaxFontSize = 25;
                localizeMainText.ChangeFont(outlineFont.name);
            }

            borderColor.transform.parent.gameObject.SetActive(false);
            feathers.gameObject.SetActive(false);

            switch (buttonParameters.type)
            {
                case MainMenuButtonParameters.buttonType.CTA:
                    // Unlike Main, the small CTA ignores isSelected: entry 9 when tilted,
                    // otherwise 8.
                    fillColor.color = buttonParameters.isTilted ?
                        colorLibrary[9] :
                        colorLibrary[8];

                    shadowColor.color = colorLibrary[11];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[12]) textObj.color = colorLibrary[12];
                    }

                    break;

                case MainMenuButtonParameters.buttonType.Normal:
                    fillColor.color = buttonParameters.isTilted || buttonParameters.isSelected ?
                        colorLibrary[1] : TweaksMainWeek4.isCCO ? TweaksMainWeek4.ColorPalette[5] : TweaksGeneral.PlayMakerColor;

                    shadowColor.color = colorLibrary[4];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[2]) textObj.color = colorLibrary[2];
                    }

                    break;

                case MainMenuButtonParameters.buttonType.Inactive:
                    fillColor.color = buttonParameters.isTilted ?
                        colorLibrary[4] : Color.white;

                    shadowColor.color = colorLibrary[7];

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[6]) textObj.color = colorLibrary[6];
                    }

                    break;
            }
        }
        else if (buttonParameters.size == MainMenuButtonParameters.buttonSize.Secondary)
        {
            // Secondary switches to the plain font at 20 points with text tinted by entry 6, and
            // shows the border group.
            if (!masterMainTextOverride && TryGetComponent(out LocalizeAutoFontSize localizeMainText))
            {
                masterMainTextOverride = true;

                localizeMainText.Color = colorLibrary[6];
                localizeMainText.MaxFontSize = 20;
                localizeMainText.ChangeFont(noOutlineFont.name);
            }

            borderColor.transform.parent.gameObject.SetActive(true);
            feathers.gameObject.SetActive(false);

            // Only Normal has styling here; a Secondary CTA or Inactive button keeps whatever
            // colours it already had.
            switch (buttonParameters.type)
            {
                case MainMenuButtonParameters.buttonType.Normal:
                    borderColor.color = buttonParameters.isTilted || buttonParameters.isSelected ?
                        colorLibrary[14] : colorLibrary[0];

                    fillColor.color = Color.white;
                    shadowColor.color = Color.white;

                    foreach (TextMeshProUGUI textObj in textObjs)
                    {
                        if (textObj.color != colorLibrary[16]) textObj.color = colorLibrary[16];
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Only records the flag; the next Update applies the matching colours.
    /// </summary>
    public void TiltButton(bool status)
    {
        buttonParameters.isTilted = status;
    }
}
