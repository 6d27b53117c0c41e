using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A login bonus's icon: the currency's picture and the amount deposited.
/// </summary>
public class LoginBonusIconHandler : MonoBehaviour
{
    public Image icon;
    public TMP_Text amount;

    /// <summary>Shows the deposit; its amount is scaled like the icon's range (minValue to maxValue).</summary>
    public void UpdateIconData(Sprite sprite, float minValue, float maxValue, LoginBonusDeposit deposit)
    {
        if (icon != null) icon.sprite = sprite;
        if (icon != null) icon.transform.localScale = Vector3.one * Mathf.Lerp(1f, 1.5f, Mathf.InverseLerp(minValue, maxValue, deposit.value));
        if (amount != null) amount.text = deposit.value.ToString();
    }
}
