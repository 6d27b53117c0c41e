/*
 * Models a purchasable offer as a serializable record and flattens its numbered slot fields into
 * one list of OfferUnlockable entries. GetOfferContents does the flattening: it reads four
 * currency slots, ten unlockable slots and the mystery-item map, optionally merged with a purchase
 * receipt. ContainsUnlockables, IsOfferOnlyCurrency and OfferContainsUnlockable each rebuild that
 * list on every call. The OfferUnlockable factories fix which fields each entry type fills, and
 * ConvertIAPPurchaseBody builds the same kind of list from a receipt alone. The other classes hold
 * style, card, price and banner data, with checks for whether localized keys or downloaded sprites
 * are present.
 */
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;

namespace Assets.Scripts.Objects
{
	[System.Serializable]
	public partial class PlayerOffers
	{
		/// <summary>
		/// Returns the App Store product id only when both store ids are non-empty. If either is
		/// missing, the result is null, even when the other is set. PriceInfo.GetStoreId instead
		/// falls back from one id to the other.
		/// </summary>
		public string GetStoreId()
		{
			if (priceInfo != null && priceInfo.productIds != null && !string.IsNullOrEmpty(priceInfo.productIds.appStore) && !string.IsNullOrEmpty(priceInfo.productIds.googlePlay))
			{
				return priceInfo.productIds.appStore;
			}
			return null;
		}

		/// <summary>
		/// Builds the contents without a receipt, so only slot fields and mystery-item map entries
		/// are checked. Any entry that is not currency makes this true. A map with one mystery item
		/// but no unlockable slots still returns true.
		/// </summary>
		public bool ContainsUnlockables()
		{
			var offerContents = GetOfferContents();
			for (var i = 0; i < offerContents.Count; i++)
			{
				if (offerContents[i].type != OfferUnlockable.EOfferUnlockableType.Currency)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only when the offer yields exactly one entry and currency1 names a currency the
		/// player's currency store reports having. A single unlockable with currency1 null fails
		/// the currency1 check and returns false.
		/// </summary>
		public bool IsOfferOnlyCurrency()
		{
			if (GetOfferContents().Count != 1)
			{
				return false;
			}
			var text = currency1?.currencyType;
			if (text == null)
			{
				return false;
			}
			return PlayerController.I.Currency.HasCurrency(text);
		}

		/// <summary>
		/// Entry order is fixed: currencies 1 to 4, then unlockables 1 to 10, then the receipt's
		/// flight pass, then mystery items. A currency slot with value 0 is still listed because
		/// the test is &gt;= 0. An unlockable slot holding an empty string is listed because only
		/// null is skipped.
		/// </summary>
		public List<OfferUnlockable> GetOfferContents(IAPPurchaseBody purchase = null)
		{
			var list = new List<OfferUnlockable>();
			if (currency1 != null && !string.IsNullOrEmpty(currency1.currencyType) && currency1.value >= 0)
			{
				list.Add(OfferUnlockable.CreateCurrencyUnlockable(currency1.currencyType, currency1.value));
			}
			if (currency2 != null && !string.IsNullOrEmpty(currency2.currencyType) && currency2.value >= 0)
			{
				list.Add(OfferUnlockable.CreateCurrencyUnlockable(currency2.currencyType, currency2.value));
			}
			if (currency3 != null && !string.IsNullOrEmpty(currency3.currencyType) && currency3.value >= 0)
			{
				list.Add(OfferUnlockable.CreateCurrencyUnlockable(currency3.currencyType, currency3.value));
			}
			if (currency4 != null && !string.IsNullOrEmpty(currency4.currencyType) && currency4.value >= 0)
			{
				list.Add(OfferUnlockable.CreateCurrencyUnlockable(currency4.currencyType, currency4.value));
			}
			if (unlockableId1 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId1));
			}
			if (unlockableId2 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId2));
			}
			if (unlockableId3 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId3));
			}
			if (unlockableId4 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId4));
			}
			if (unlockableId5 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId5));
			}
			if (unlockableId6 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId6));
			}
			if (unlockableId7 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId7));
			}
			if (unlockableId8 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId8));
			}
			if (unlockableId9 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId9));
			}
			if (unlockableId10 != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(unlockableId10));
			}
			// The flight pass comes only from the purchase receipt, so calls without a purchase
			// never list one.
			if (purchase != null && purchase.reward != null && purchase.reward.flightPass != null && !string.IsNullOrEmpty(purchase.reward.flightPass.id))
			{
				list.Add(OfferUnlockable.CreateFlightPassUnlockable(purchase.reward.flightPass.id));
			}
			// Receipt mystery items and dusted items are added only when the offer's own map is
			// non-empty. For example, a receipt with dusted items on an offer with an empty map
			// adds nothing here.
			if (OfferContainsMysteryItem())
			{
				if (mysteryItemMap != null)
				{
					// Adds one MysteryItem entry per map entry, with the map key as the entry id
					// and the map value as its description.
					for (var i = 0; i < mysteryItemMap.Count; i++)
					{
						var key = mysteryItemMap.Keys.ElementAt(i);
						var pair = mysteryItemMap.FirstOrDefault(p => p.Key == key);
						list.Add(OfferUnlockable.CreateMysteryItemUnlockable(pair.Key, pair.Value));
					}
				}
				if (purchase != null && purchase.reward != null)
				{
					if (purchase.reward.mysteryItem != null)
					{
						// The receipt carries no exclude tags, so an empty array is set rather
						// than null, and the inclusion status starts as None.
						list.Add(OfferUnlockable.CreateMysteryItemUnlockable(purchase.reward.mysteryItem.mysteryItemId, new OfferMysteryItem
						{
							type = purchase.reward.mysteryItem.type,
							tier = purchase.reward.mysteryItem.tier,
							multiplier = purchase.reward.mysteryItem.multiplier,
							tags = purchase.reward.mysteryItem.tags,
							excludeTags = System.Array.Empty<string>(),
							rcmInclusionStatus = CMInclusionStatus.None
						}));
					}
					if (purchase.reward.dustedItems != null)
					{
						var array = purchase.reward.dustedItems;
						// OfferUnlockable is a struct and the foreach variable is read-only. Each
						// item is therefore copied to a local so flightId can be set before the
						// copy is added.
						foreach (var item in array.Select(OfferUnlockable.CreateDustedUnlockable))
						{
							var dustedUnlockable = item;
							dustedUnlockable.flightId = purchase.reward.mysteryItemFlightId;
							list.Add(dustedUnlockable);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Matches against every entry id, including currency entries, whose id is the currency
		/// type. A currency type string therefore also counts as contained.
		/// </summary>
		public bool OfferContainsUnlockable(string unlockableId)
		{
			var offerContents = GetOfferContents();
			for (var i = 0; i < offerContents.Count; i++)
			{
				if (offerContents[i].id == unlockableId)
				{
					return true;
				}
			}
			return false;
		}

		public bool OfferContainsMysteryItem()
		{
			return mysteryItemMap != null && mysteryItemMap.Count > 0;
		}

		/// <summary>
		/// A title counts as present only when its translation key is non-empty.
		/// </summary>
		public bool HasTitle()
		{
			return !string.IsNullOrEmpty(title.key);
		}

		public bool HasDescription()
		{
			return !string.IsNullOrEmpty(description.key);
		}

		/// <summary>
		/// Both conditions are needed: the display flag alone does not show a timer once
		/// remainingTimeMS has reached 0 or below.
		/// </summary>
		public bool CanDisplayTimer()
		{
			return displayTimer && remainingTimeMS > 0;
		}

		public string offerId;

		public string id;

		public string offerTypeId;

		public string offerLookupId;

		public long remainingTimeMS;

		public long trueRemainingTime;

		public int purchased;

		public int maxPurchase;

		public int opened;

		/// <summary>
		/// Each of the ten numbered unlockable slots that is non-null becomes one Unlockable entry
		/// in GetOfferContents, in slot order.
		/// </summary>
		public string unlockableId1;

		public string unlockableId2;

		public string unlockableId3;

		public string unlockableId4;

		public string unlockableId5;

		public string unlockableId6;

		public string unlockableId7;

		public string unlockableId8;

		public string unlockableId9;

		public string unlockableId10;

		public long purchasedDateMS;

		/// <summary>
		/// A currency slot becomes an entry only when its type is non-empty and its value is not
		/// negative. IsOfferOnlyCurrency also reads currency1 directly.
		/// </summary>
		public OfferCurrency currency1;

		public OfferCurrency currency2;

		public OfferCurrency currency3;

		public OfferCurrency currency4;

		public TranslationItem title;

		public TranslationItem description;

		public PriceInfo priceInfo;

		public OfferStyle style;

		public OfferCard card;

		public bool displayTimer;

		public int visualRanking;

		/// <summary>
		/// Keys become mystery-item entry ids and values become their descriptions. A non-empty map
		/// also gates the receipt's mystery and dusted items in GetOfferContents.
		/// </summary>
		public Dictionary<string, OfferMysteryItem> mysteryItemMap;
	}

	[System.Serializable]
	public partial struct OfferUnlockable
	{
		/// <summary>
		/// The currency type is stored as the entry id and the amount as value. dusted is
		/// explicitly false.
		/// </summary>
		public static OfferUnlockable CreateCurrencyUnlockable(string currencyType, int amount)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.Currency,
				id = currencyType,
				value = amount,
				dusted = false
			};
		}

		public static OfferUnlockable CreateUnlockable(string unlockableId)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.Unlockable,
				id = unlockableId
			};
		}

		public static OfferUnlockable CreateUnlockable(GachaPrize prize)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.Unlockable,
				id = prize.bundle.id
			};
		}

		/// <summary>
		/// dusted set to true is what IsDuplicate reports, and dustValue carries the receipt's dust
		/// conversion. flightId is left for the caller to set.
		/// </summary>
		public static OfferUnlockable CreateDustedUnlockable(IAPPurchaseMysteryItem mysteryItem)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.Unlockable,
				id = mysteryItem.unlockableId,
				dusted = true,
				dustValue = mysteryItem.dustConversion
			};
		}

		public static OfferUnlockable CreateMysteryItemUnlockable(string mysteryItemId, OfferMysteryItem mysteryItem)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.MysteryItem,
				id = mysteryItemId,
				mysteryItem = mysteryItem
			};
		}

		public static OfferUnlockable CreateFlightPassUnlockable(string flightPassId)
		{
			return new OfferUnlockable
			{
				type = EOfferUnlockableType.FlightPass,
				id = flightPassId
			};
		}

		/// <summary>
		/// Builds entries from a receipt alone: every product as currency, then the reward
		/// unlockable, positive currency changes, flight pass, mystery item and dusted items.
		/// body.reward is dereferenced without a null check, so it must be present. A currency
		/// change of -50 or 0 is dropped, whereas products are added whatever their value.
		/// </summary>
		public static List<OfferUnlockable> ConvertIAPPurchaseBody(IAPPurchaseBody body)
		{
			var list = new List<OfferUnlockable>();
			if (body.products != null)
			{
				for (var i = 0; i < body.products.Length; i++)
				{
					var purchaseProduct = body.products[i];
					list.Add(OfferUnlockable.CreateCurrencyUnlockable(purchaseProduct.type, purchaseProduct.value));
				}
			}

			if (body.reward.unlockableId != null)
			{
				list.Add(OfferUnlockable.CreateUnlockable(body.reward.unlockableId));
			}

			if (body.reward.currencyChanges != null)
			{
				for (var i = 0; i < body.reward.currencyChanges.Length; i++)
				{
					var currencyChange = body.reward.currencyChanges[i];
					if (currencyChange.change > 0)
					{
						list.Add(OfferUnlockable.CreateCurrencyUnlockable(currencyChange.currencyType, currencyChange.change));
					}
				}
			}

			if (body.reward.flightPass != null && !string.IsNullOrEmpty(body.reward.flightPass.id))
			{
				list.Add(OfferUnlockable.CreateFlightPassUnlockable(body.reward.flightPass.id));
			}

			if (body.reward.mysteryItem != null)
			{
				// Only type, tier and multiplier are copied here, so tags and excludeTags stay
				// null and rcmInclusionStatus keeps its default.
				var offerMysteryItem = new OfferMysteryItem
				{
					type = body.reward.mysteryItem.type,
					tier = body.reward.mysteryItem.tier,
					multiplier = body.reward.mysteryItem.multiplier
				};
				var unlockableItem = OfferUnlockable.CreateMysteryItemUnlockable(body.reward.mysteryItem.mysteryItemId, offerMysteryItem);
				list.Add(unlockableItem);
			}

			if (body.reward.dustedItems != null)
			{
				var array = body.reward.dustedItems;
				foreach (var item in array.Select(OfferUnlockable.CreateDustedUnlockable))
				{
					var unlockableItem = item;
					unlockableItem.flightId = body.reward.mysteryItemFlightId;
					list.Add(unlockableItem);
				}
			}
			return list;
		}

		/// <summary>
		/// An entry counts as a duplicate exactly when it was created as dusted.
		/// </summary>
		public bool IsDuplicate()
		{
			return dusted;
		}

		public EOfferUnlockableType type;

		public string id;

		/// <summary>
		/// Set only by the currency factory. Other entry types leave it at 0.
		/// </summary>
		public int value;

		public bool dusted;

		public int dustValue;

		public string flightId;

		public OfferMysteryItem mysteryItem;

		public bool isGuaranteedPull;

		public GachaCost guaranteedDust;

		[System.Serializable]
		public enum EOfferUnlockableType
		{
			/// <summary>
			/// As the first member, this is the default value: a default-constructed
			/// OfferUnlockable reports type Unlockable.
			/// </summary>
			Unlockable,
			Currency,
			FlightPass,
			MysteryItem
		}
	}

	[System.Serializable]
	public class OfferCurrency
	{
		public string currencyType;

		public int value;
	}

	[System.Serializable]
	public class OfferMysteryItem
	{
		public string type;

		public int tier;

		public int multiplier;

		public string[] tags;

		public string[] excludeTags;

		public CMInclusionStatus rcmInclusionStatus;
	}

	[System.Serializable]
	public partial class OfferStyle
	{
		/// <summary>
		/// True only when the download object exists, its state flag is false and it holds a
		/// texture.
		/// </summary>
		public bool HasBackgroundSprite()
		{
			return bgSprite != null && bgSprite.state == false && bgSprite.texture != null;
		}
		
		public string name;

		public string bgImageName;

		public string bgImageUrl;

		public string bgImageHash;

		public SpriteDownload bgSprite;

		public string bgColor;

		public string borderColor;

		public string accentColor;

		public string textColor;
	}

	[System.Serializable]
	public partial class OfferCard
	{
		public bool HasLabel()
		{
			return !string.IsNullOrEmpty(cardLabel.key);
		}
		
		public bool HasStarLabel()
		{
			return !string.IsNullOrEmpty(starLabel.key);
		}
		
		public bool HasTitleOverride()
		{
			return !string.IsNullOrEmpty(titleOverride.key);
		}
		
		public bool HasCurrencyDescription()
		{
			return !string.IsNullOrEmpty(currencyDescription.key);
		}
		
		/// <summary>
		/// Applies the same three-part sprite test as OfferStyle.HasBackgroundSprite, reached
		/// through the image holder, which may itself be null.
		/// </summary>
		public bool HasCardSprite()
		{
			return image != null && image.sprite != null && image.sprite.state == false && image.sprite.texture != null;
		}
		
		public bool HasOrnamentSprite()
		{
			return ornament != null && ornament.sprite != null && ornament.sprite.state == false && ornament.sprite.texture != null;
		}
		
		public string color;

		public TranslationItem cardLabel;

		public TranslationItem starLabel;

		public TranslationItem titleOverride;

		public TranslationItem currencyDescription;

		public OfferCardImage image;

		public OfferCardImage ornament;
	}

	[System.Serializable]
	public class OfferCardImage
	{
		public string fileName;

		public string url;

		public string hash;

		public SpriteDownload sprite;
	}

	[System.Serializable]
	public class PriceInfo
	{
		/// <summary>
		/// Prefers the App Store id and otherwise returns googlePlay unchanged, which may be null
		/// or empty. With appStore "" and googlePlay "g1", the result is "g1".
		/// </summary>
		public string GetStoreId()
		{
			if (productIds == null)
			{
				return null;
			}
			if (!string.IsNullOrEmpty(productIds.appStore))
			{
				return productIds.appStore;
			}
			return productIds.googlePlay;
		}

		/// <summary>
		/// Null or empty prices pass through, as does any string not starting with "US$". "US$4.99"
		/// becomes "$4.99". Replace rewrites every occurrence of "US$", not just the leading one.
		/// </summary>
		public string GetNonLocalizedPrice()
		{
			var nonLocalizedPriceInUsd = PlayerController.I.Offers.GetNonLocalizedPriceInUsd(this);
			if (string.IsNullOrEmpty(nonLocalizedPriceInUsd))
			{
				return nonLocalizedPriceInUsd;
			}
			if (!nonLocalizedPriceInUsd.StartsWith("US$"))
			{
				return nonLocalizedPriceInUsd;
			}
			return nonLocalizedPriceInUsd.Replace("US$", "$");
		}

		public PriceInfoLabel label;

		public PriceInfoProductIds productIds;
	}

	[System.Serializable]
	public class PriceInfoLabel
	{
		public string realCurrencyType;

		public int valueInCent;
	}

	[System.Serializable]
	public class PriceInfoProductIds
	{
		public string appStore;

		public string googlePlay;
	}

	[System.Serializable]
	public partial class UnlockableBannerTier
	{
		/// <summary>
		/// Looks up an override whose type equals key and returns its translation content. It
		/// returns null when no override is found.
		/// </summary>
		public string GetHeaderOverride(string key)
		{
			UnlockableBannerHeaderOverride headerOverride;
			return this.headerOverrides.TryGetFirst((UnlockableBannerHeaderOverride t) => t.type == key, out headerOverride) ? headerOverride.translation.content : null;
		}

		[SeparatorAttribute("Card/Frame", true)]
		public Sprite headerBanner;

		public Sprite cosmeticBanner;

		public Sprite cardBackground;

		public Color cardColor;

		public Color frameColor;

		public Color headerColor;

		public UnlockableBannerHeaderOverride[] headerOverrides;

		[SeparatorAttribute("Collections", true)]
		[Header("Tier Border")]
		public Sprite tierLabel;

		public Sprite tierBackground;

		public Color tierBackgroundColor;

		[Header("Podium")]
		public Color podiumColor;

		[SeparatorAttribute("Card Reveal", true)]
		public Color revealCardColor;

		public Color revealVFXColor;
	}

	[System.Serializable]
	public class UnlockableBannerHeaderOverride
	{
		public string type;

		public TranslationItem translation;
	}

	[System.Serializable]
	public class OfferCurencySprite
	{
		public Sprite sprite;

		public Color frameColor;

		public Color bannerColor;

		public Color currencyDescriptionColor;

		public Color revealCardColor;

		public Color revealVFXColor;

		public float currencyYPos;

		public TranslationItem currencyPrefix;

		public TranslationItem headerText;
	}

	[System.Serializable]
	public partial class GiftOffers : PlayerOffers
	{
		public string purchasedAt;

		public GiftMetadata metadata;
	}

	[System.Serializable]
	public class GiftMetadata
	{
		public GiftContent directGift;
	}
}
