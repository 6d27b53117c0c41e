/*
 * Shows a currency balance and tints its fill, shadow, border and text images from the currency's
 * button colors.
 */
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class CurrencyCustomizationHandler : MonoBehaviour
{
    public string currencyID;

    [SerializeField] private Image currencySymbol;

    [SerializeField] public TMP_Text currencyText;

    [SerializeField] private Image fillSprite;

    [SerializeField] private Image shadowSprite;

    [SerializeField] private Image borderSprite;

    public Image CurrencySymbol => currencySymbol;

    public void SetCurrencyInfo(long balance, CurrencyInfo currencyInfo)
    {
        // The long balance is cast to int before PrignUtil formatting, whereas SetValue(int)
        // writes the plain ToString digits.
        SetValue(Utils.PrignUtil.Format((int)balance));
        SetColors(currencyInfo.ButtonData.FillColor, currencyInfo.ButtonData.ShadowColor,
            currencyInfo.ButtonData.BorderColor, currencyInfo.ButtonData.TextColor);
    }

    public void SetValue(int value)
    {
        SetValue(value.ToString());
    }

    public void SetValue(string value)
    {
        currencyText.text = value;
    }

    public void SetColors(Color fill, Color shadow, Color border, Color text)
    {
        fillSprite.color = fill;
        shadowSprite.color = shadow;
        currencyText.color = text;
        // The border image is optional here, but fill, shadow and text must be assigned.
        if (borderSprite != null)
        {
            borderSprite.color = border;
        }
    }
}
