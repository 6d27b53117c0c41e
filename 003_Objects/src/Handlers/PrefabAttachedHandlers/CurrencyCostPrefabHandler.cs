/*
 * Fills one price label with a currency icon and an amount and reports whether the player can pay
 * it; Clear blanks the label. Amounts and balances come from the CustomizeHandler on
 * UIScreenManager, with currency sprite 0 for Currency and 1 for Token.
 */
using DG.Tweening;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.PrefabAttachedHandlers
{
    public class CurrencyCostPrefabHandler : MonoBehaviour{
      
        
        [SerializeField]
        private Image icon;

        [SerializeField] private TextMeshProUGUI text;

        [SerializeField]
        private Sprite clearSprite;

        public bool Initialize(UnlockableCost cost, bool onSale)
        {

            // Null, zero or negative costs show nothing and report unaffordable.
            if (cost == null || cost.cost <= 0)
            {
                Clear();
                return false;
            }

            bool canAfford = false;
            switch (cost.type)
            {
                case ECurrencyType.Currency:
                    if (onSale)
                    {
                        // On sale, the multiplied amount is truncated to an int and followed by
                        // the full price, struck through in red; the affordability check below
                        // still compares against the full cost.
                        text.text = (int)(cost.cost* Consts.battlePassSaleMultiplier) + "<s><#FF0000> " + cost.cost + "</color></s>";;
                    } else
                    {
                        text.text = cost.cost + "";
                    }
                    
                    icon.sprite = UIScreenManager.Instance.CustomizeHandler.currencySprites[0];
                    canAfford =UIScreenManager.Instance.CustomizeHandler.currency >= cost.cost;
                    break;
                // Tokens ignore onSale. Types other than these two leave the icon and text
                // unchanged and return false.
                case ECurrencyType.Token:
                    icon.sprite = UIScreenManager.Instance.CustomizeHandler.currencySprites[1];
                    text.text = cost.cost + "";
                    canAfford = UIScreenManager.Instance.CustomizeHandler.token >= cost.cost;
                    break;
                
              
            }

            return canAfford;

        }
        

        public void Clear()
        {
            icon.sprite = clearSprite;
            text.text = "";
        }


    }
}
