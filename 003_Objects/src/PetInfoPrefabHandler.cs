/*
 * Fills a pet info panel. It builds a rich-text block of name, quote, cost and rarity, plus the
 * disabled-trait text from ModifierManager, and colors it by rarity. The icon is placed and scaled
 * from the shared "FartSkins" entries, and its sprite is the one whose asset name equals the pet
 * type.
 */
using System.Text;
using Managers;
using ClawMachine;
using UnityEngine;
using UnityEngine.UI;
using static BaseUnlockablePrefabHandler;

public class PetInfoPrefabHandler : MonoBehaviour
{
    [SerializeField] private TMPro.TMP_Text infoText;

    [SerializeField] private Image infoIcon;

    [SerializeField] private Sprite[] infoSprites;

    public void InitializePetInfo(PetModifiers petModifier, bool isPOTW)
    {
        StringBuilder text = new StringBuilder($"<b>{petModifier.petName}</b>\n\"{petModifier.petInfo}\"\n\nPet\nCost: {GetCostWithStyle(petModifier, isPOTW)}\nRarity: {petModifier.petRarity}");

        text.Append(ModifierManager.GetDisabledText(petModifier.Traits));
        
        // Rarity is compared as exact strings. Any other value, including a different case, gives
        // white.
        if (petModifier.petRarity == "Legendary")
            infoText.color = new Color32(251, 152, 1, 255);
        else if (petModifier.petRarity == "Founders")
            infoText.color = new Color32(195, 132, 246, 255);
        else if (petModifier.petRarity == "Exclusive")
            infoText.color = new Color32(103, 156, 247, 255);
        else
            infoText.color = Color.white;

        if (!UnlockablePositions.ContainsKey("FartSkins"))
            infoIcon.rectTransform.anchoredPosition = Vector2.zero;
        else
            infoIcon.rectTransform.anchoredPosition =
                new Vector2(UnlockablePositions["FartSkins"][0], UnlockablePositions["FartSkins"][1]);

        if (!UnlockableScales.ContainsKey("FartSkins"))
            infoIcon.rectTransform.localScale = Vector3.one;
        else
            infoIcon.rectTransform.localScale = new Vector3(UnlockableScales["FartSkins"], UnlockableScales["FartSkins"],
                UnlockableScales["FartSkins"]);

        infoText.SetText(text.ToString());

        // The last matching sprite wins. If none matches, the icon keeps its current sprite.
        for (int i = 0; i < infoSprites.Length; i++)
        {
            if ($"{petModifier.petType}" != infoSprites[i].name)
            {
                continue;
            }

            infoIcon.sprite = infoSprites[i];
        }
    }

    
    /// <summary>
    /// Prices are padded to four digits, so 50 becomes "0050". priceType 2 shows no number.
    /// </summary>
    private string GetCostWithStyle(PetModifiers petModifiers, bool isPOTW)
    {
        string cost;
        switch (petModifiers.priceType)
        {
            case 0:
                cost = "$ " + petModifiers.referencePrice.ToString("0000");
                break;

            case 1:
                cost = "<sprite name=\"Dust\"> " + petModifiers.referencePrice.ToString("0000");
                break;

            case 2:
                cost = "NOB Only";
                break;

            default:
                cost = petModifiers.referencePrice.ToString("0000");
                break;
        }

        if (isPOTW)
        {
            // Takes 10% off, rounds, then divides by 5 with integer division. Example: 1000 → 900
            // → "180", and 1003 → 903 → also 180. This replaces the cost text built above.
            int discountedCost = Mathf.RoundToInt(petModifiers.referencePrice - (petModifiers.referencePrice * 0.1f));
            cost = Mathf.RoundToInt(discountedCost / 5) + "   <color=\"yellow\">PoTW Only</color>";
        }

        // Any active discount adds a tag. The last discount listing "Pets" sets the percent. When
        // no discount lists "Pets", or its amount is 0, the tag reads "*SALE*".
        if (ModifierManager.ActiveDiscounts.Count > 0)
        {
            int amount = 0;
            foreach (ModifierManager.SpecialEventInfo discounts in ModifierManager.ActiveDiscounts)
            {
                if (discounts.eligibleItems.Contains("Pets"))
                {
                    amount = discounts.costReduceAmount;
                }
            }

            if (amount > 0)
            {
                cost += $" <color=#00ff00>-{amount}%</color>";
            }
            else
            {
                cost += " <color=#00ff00>*SALE*</color>";
            }
        }

        return cost;
    }
}
