/*
 * Orders Unlockable items for display lists. The empty and random placeholders always come first,
 * then a chain of tie-breakers that differs between wardrobe tabs and shop tabs, ending at the id.
 * Used as an IComparer, Compare runs the wardrobe chain; CompareByTier and CompareByPrice put a
 * tier or price key ahead of a chain picked from the tab name. The ownership, favourite, sale and
 * availability checks read player data held elsewhere and the current UTC clock, so the same two
 * items can order differently between calls, and a sort that crosses a sale boundary can see its
 * keys shift.
 */
using System;
using System.Collections.Generic;

namespace Objects;

public class UnlockableComparer : IComparer<Unlockable>
{
	/// <summary>
	/// Placeholder ranks: the numeric values are what get compared, so Others at 999 sorts after
	/// both named values.
	/// </summary>
	private enum EmptyUnlockableType
	{
		Empty,
		Random,
		Others = 999
	}

	/// <summary>
	/// Order of cosmetic kinds within a tie; a type string that matches no member, ignoring case,
	/// ranks as Undefined (999), after Cards.
	/// </summary>
	private enum CosmeticTypePriority
	{
		Hats,
		Eyes,
		Clothes,
		Pets,
		Farts,
		Banners,
		Cards,
		Undefined = 999
	}

	private enum CurrencyTypePriority
	{
		Silver,
		Gold,
		Xp,
		Undefined = 999
	}

	/// <summary>The wardrobe's tabs (the customize ones) order by what the player has; the others are the shop's.</summary>
	private static bool IsCustomizeTab(string tab) => tab != null && tab.IndexOf("custom", StringComparison.OrdinalIgnoreCase) >= 0;

	/// <summary>
	/// An item counts as owned only when its name has an entry in the player's purchased map set to
	/// true; a missing entry or a null name counts as not owned.
	/// </summary>
	private static bool IsOwned(Unlockable u) => u.name != null && PlayerSettings.UserPurchasedCosmetics.TryGetValue(u.name, out bool owned) && owned;

	/// <summary>
	/// Reads the favourite flag from the inventory metadata map; an item with no metadata is not a
	/// favourite.
	/// </summary>
	private static bool IsFavourited(Unlockable u) => u.name != null && FirebaseDBManager.playerInventoryMeta.TryGetValue(u.name, out var meta) && meta.fav;

	private static bool IsOnSale(Unlockable u)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Bounds are Unix seconds, and a bound of zero or below means open-ended. Start is
		// inclusive and expiration exclusive: with start 100 and expiry 200, now=100 is on sale
		// and now=200 is not.
		return u.onSale && (u.saleStartDate <= 0 || u.saleStartDate <= now) && (u.saleExpirationDate <= 0 || now < u.saleExpirationDate);
	}

	private static bool IsAvailable(Unlockable u)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Applies the same window rule as the sale check, using the item's own start and
		// expiration dates.
		return (u.startDate <= 0 || u.startDate <= now) && (u.expirationDate <= 0 || now < u.expirationDate);
	}

	/// <summary>What the recipe costs (its sale cost while on sale), all its costs together.</summary>
	private static long Cost(Unlockable u, UnlockableRecipe recipe)
	{
		// Adds every cost line regardless of currency: costs 100 and 50 give 150, or 80+40=120
		// while on sale; a null cost array totals 0.
		long total = 0;
		foreach (UnlockableCost cost in recipe.recipeCosts ?? new UnlockableCost[0])
			total += IsOnSale(u) ? cost.saleCost : cost.cost;
		return total;
	}

	/// <summary>The price of the first way to buy the item; null when it has none.</summary>
	private static long? Price(Unlockable u) => u.recipes != null && u.recipes.Length > 0 ? Cost(u, u.recipes[0]) : null;

	private static int CurrencyPriority(Unlockable u, string[] validCurrencies)
	{
		List<UnlockableRecipe> recipes = u.GetValidRecipes(validCurrencies);
		UnlockableCost[] costs = recipes.Count > 0 ? recipes[0].recipeCosts : null;
		return ParseCurrencyTypeToPriority(costs != null && costs.Length > 0 ? costs[0].currencyType : null);
	}

	public int Compare(Unlockable x, Unlockable y)
	{
		// With no tab given, this uses the wardrobe chain, so owned and favourited items go first.
		return BaseCompare(x, y, true);
	}

	public static int CompareByTier(Unlockable u1, Unlockable u2, string tab, bool isAscending = true)
	{
		// Placeholders are checked before the tier so they stay on top even when isAscending is
		// false.
		int empty = CompareByIsEmptyUnlockable(u1, u2);
		if (empty != 0)
			return empty;
		int tier = CompareByTier(u1, u2, isAscending);
		return tier != 0 ? tier : BaseCompare(u1, u2, IsCustomizeTab(tab));
	}

	public static int CompareByPrice(Unlockable u1, Unlockable u2, string tab, bool isAscending = true)
	{
		int empty = CompareByIsEmptyUnlockable(u1, u2);
		if (empty != 0)
			return empty;
		// An item with no price goes after those that have one, whichever way the prices go.
		long? price1 = Price(u1), price2 = Price(u2);
		if (price1.HasValue != price2.HasValue)
			return price1.HasValue ? -1 : 1;
		// Descending flips the sign: prices 50 and 100 give -1 ascending and 1 descending. Two
		// priceless items fall through to the tab's chain.
		int price = price1.HasValue ? price1.Value.CompareTo(price2.Value) * (isAscending ? 1 : -1) : 0;
		return price != 0 ? price : BaseCompare(u1, u2, IsCustomizeTab(tab));
	}

	private static int BaseCompare(Unlockable u1, Unlockable u2, bool isCustomize)
	{
		// The empty and random entries first; in the wardrobe what is owned and favourited, in the shop what can be
		// bought (not owned, on sale now, seasonal); then by tier, kind, name and id.
		int result = CompareByIsEmptyUnlockable(u1, u2);
		if (result == 0)
			result = isCustomize ? CompareByOwned(u1, u2) : CompareByUnowed(u1, u2);
		if (result == 0 && isCustomize)
			result = CompareByIsFavourited(u1, u2);
		if (result == 0 && !isCustomize)
			result = CompareByIsAvailable(u1, u2);
		if (result == 0 && !isCustomize)
			result = CompareByOnSale(u1, u2);
		if (result == 0 && !isCustomize)
			result = CompareBySeasonal(u1, u2);
		if (result == 0)
			result = CompareByTier(u1, u2, true);
		// Unknown kinds rank 999, after every named kind.
		if (result == 0)
			result = CompareByCosmeticType(u1, u2);
		if (result == 0)
			result = CompareByCosmeticName(u1, u2);
		// The id is the final tie-breaker, so two items compare equal only when their ids do.
		return result != 0 ? result : CompareByID(u1, u2);
	}

	private static int CompareByIsEmptyUnlockable(Unlockable u1, Unlockable u2)
	{
		bool empty1 = u1.IsUnlockableEmpty(), empty2 = u2.IsUnlockableEmpty();
		if (empty1 != empty2)
			return empty1 ? -1 : 1;
		// Two placeholders order by name rank: "random" against "EMPTY" is 1 against 0, so the
		// empty entry comes first.
		return empty1 ? ParseEmptyUnlockableTypePriority(u1.name).CompareTo(ParseEmptyUnlockableTypePriority(u2.name)) : 0;
	}

	private static int ParseEmptyUnlockableTypePriority(string unlockableName)
	{
		// A null or unrecognised name fails to parse and takes the Others rank.
		return (int)(Enum.TryParse(unlockableName, true, out EmptyUnlockableType type) ? type : EmptyUnlockableType.Others);
	}

	private static int CompareByOwned(Unlockable x, Unlockable y)
	{
		// The arguments are reversed so true sorts before false: an owned x against an unowned y
		// returns -1.
		return IsOwned(y).CompareTo(IsOwned(x));
	}

	private static int CompareByUnowed(Unlockable x, Unlockable y)
	{
		return IsOwned(x).CompareTo(IsOwned(y));
	}

	private static int CompareByIsFavourited(Unlockable x, Unlockable y)
	{
		return IsFavourited(y).CompareTo(IsFavourited(x));
	}

	private static int CompareByRecipe(Unlockable u1, Unlockable u2, string[] validCurrencies)
	{
		// The item bought one way goes first, then by the price of its first way.
		List<UnlockableRecipe> recipes1 = u1.GetValidRecipes(validCurrencies), recipes2 = u2.GetValidRecipes(validCurrencies);
		if (recipes1.Count != recipes2.Count)
			return recipes1.Count.CompareTo(recipes2.Count);
		if (recipes1.Count == 0)
			return 0;
		return Cost(u1, recipes1[0]).CompareTo(Cost(u2, recipes2[0]));
	}

	private static int CompareByRequirement(Unlockable u1, Unlockable u2)
	{
		bool required1 = u1.requirements != null && u1.requirements.Length > 0, required2 = u2.requirements != null && u2.requirements.Length > 0;
		return required1.CompareTo(required2);
	}

	private static int CompareByCurrencyType(Unlockable u1, Unlockable u2, string[] validCurrencies)
	{
		return CurrencyPriority(u1, validCurrencies).CompareTo(CurrencyPriority(u2, validCurrencies));
	}

	private static int CompareByOnSale(Unlockable u1, Unlockable u2)
	{
		return IsOnSale(u2).CompareTo(IsOnSale(u1));
	}

	private static int CompareBySeasonal(Unlockable u1, Unlockable u2)
	{
		return u2.isSeasonal.CompareTo(u1.isSeasonal);
	}

	private static int CompareByIsAvailable(Unlockable u1, Unlockable u2)
	{
		// Items inside their availability window come first. BaseCompare then applies sale and
		// seasonal flags in the same reversed-argument way.
		return IsAvailable(u2).CompareTo(IsAvailable(u1));
	}

	private static int CompareByIsLocked(Unlockable u1, Unlockable u2)
	{
		// The unlocked (owned) items first.
		return CompareByOwned(u1, u2);
	}

	private static int CompareByFree(Unlockable u1, Unlockable u2)
	{
		return (Price(u2) == 0).CompareTo(Price(u1) == 0);
	}

	private static int CompareByID(Unlockable u1, Unlockable u2)
	{
		return u1.id.CompareTo(u2.id);
	}

	private static int CompareByCosmeticType(Unlockable u1, Unlockable u2)
	{
		return ParseCosmeticTypeToPriority(u1.type).CompareTo(ParseCosmeticTypeToPriority(u2.type));
	}

	private static int CompareByTier(Unlockable u1, Unlockable u2, bool isAscending)
	{
		return u1.tier.CompareTo(u2.tier) * (isAscending ? 1 : -1);
	}

	private static int CompareByCosmeticName(Unlockable u1, Unlockable u2)
	{
		// Uses a case-insensitive ordinal comparison; a null name sorts before any non-null name.
		return string.Compare(u1.name, u2.name, StringComparison.OrdinalIgnoreCase);
	}

	private static int ParseCosmeticTypeToPriority(string currencyType)
	{
		return (int)(Enum.TryParse(currencyType, true, out CosmeticTypePriority type) ? type : CosmeticTypePriority.Undefined);
	}

	private static int ParseCurrencyTypeToPriority(string currencyType)
	{
		return (int)(Enum.TryParse(currencyType, true, out CurrencyTypePriority type) ? type : CurrencyTypePriority.Undefined);
	}
}
