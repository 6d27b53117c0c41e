/*
 * Fills a shop button from an AvailableIAPV2 entry and tracks whether it can still be bought.
 * SetIAP copies the product's type, title, icon, reward reference and count. It stores the
 * IAPMoney price on the entry and shows the coin image for the product's amount type. When the
 * button is flagged for sale and the discounted price is lower, it also shows the sale banner.
 * SetHandler and OnPurchaseSuccess both lead to Purchased, which swaps the buy button for the
 * bought marker.
 */
using System.Linq;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Shop
{
	public class IAPButton : MonoBehaviour
	{
		private GooseShop.GooseShopHandler handler;
		private AvailableIAPV2 iap;
		public string purchaseTarget;
		public string title;
		public ProductType productType;
		public Image catalogImage;
		public Image[] coinTextImages;
		public TextMeshProUGUI price;
		public Image priceButtonImage;
		public TextMeshProUGUI boughtButtonText;
		public TextMeshProUGUI buyButtonText;
		public GameObject saleBanner;
		public bool isOnSale;
		public GameObject buyButton;
		public GameObject alreadyBought;
		
		public void SetIAP(AvailableIAPV2 iap)
		{
			this.iap = iap;
            
			// Casts through int, so the product's type enum must share numeric values with Unity's
			// ProductType.
			productType = (UnityEngine.Purchasing.ProductType)(int)iap.Product.Type;
			title = iap.Product.Title;
            
			catalogImage.sprite = iap.Product.Icon.Sprite;
			purchaseTarget = iap.Product.RewardRef;
			
			SetPrice($"x{iap.Product.Count}");
			// First throws if the product lists no IAPMoney currency; the value is stored back on
			// the entry and later compared with Discounted.
			iap.IAP = iap.Product.Currencies.First(currency => currency.Type == CurrencyType.IAPMoney).Value;
			
			// Hides every coin image first so that only the one matching the amount type stays
			// visible; the switch assumes at least three images in Gold, Green, Blue order and
			// shows none for other types.
			foreach (Image coinTextImage in coinTextImages)
				coinTextImage.gameObject.SetActive(false);
            
			switch ((AmountType)iap.Product.AmountType)
			{
				case AmountType.Gold:
					coinTextImages[0].gameObject.SetActive(true);
					break;
				case AmountType.Green:
					coinTextImages[1].gameObject.SetActive(true);
					break;
				case AmountType.Blue:
					coinTextImages[2].gameObject.SetActive(true);
					break;
			}

			if (isOnSale && iap.Discounted < iap.IAP)
				SetOnSale($"x{iap.Product.Count}");
		}

		public void SetPrice(string localizedPrice)
		{
			price.text = localizedPrice;
            
			if(isOnSale)
				priceButtonImage.color = new Color(0.4374256f, 0.9573082f, 0.4859546f, 1);
			else priceButtonImage.color = new Color(0.1078431f, 0.2078432f, 0f, 1);
		}

		public void SetOnSale(string currencyCode)
		{
			saleBanner.SetActive(true);

			if (iap.Discounted > 0)
			{
				switch ((AmountType)iap.Product.AmountType)
				{
					case AmountType.Gold:
						coinTextImages[0].gameObject.SetActive(true);
						break;
					case AmountType.Green:
						coinTextImages[1].gameObject.SetActive(true);
						break;
					case AmountType.Blue:
						coinTextImages[2].gameObject.SetActive(true);
						break;
				}
				boughtButtonText.text = $"{iap.Discounted}";
			}
			
       
		}

		void Purchased()
		{
			// Subscriptions keep their buy button visible; every other product type is marked as
			// owned.
			if (productType != UnityEngine.Purchasing.ProductType.Subscription)
			{
				buyButton.SetActive(false);
				alreadyBought.SetActive(true);
			}
		}
		
		public void SetHandler(GooseShop.GooseShopHandler iapmh, bool hasReceipt)
		{
			handler = iapmh;
			
			if (hasReceipt == true)
				Purchased();
		}

		public void OnPurchaseSuccess()
		{
			Purchased();
		}
        
		public void OnPurchaseFail()
		{
			Debug.LogError("IAP Failed");
		}
	}
	
	[System.Serializable]
	public partial class IAPCatalog
	{
		public string productId;
		public ProductType productType;

		public IAPCatalog(string _productId, ProductType _productType)
		{
			productId = _productId;
			productType = _productType;
		}
	}
}
