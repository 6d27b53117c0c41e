using System;
using System.Collections.Generic;

namespace Objects;

/// <summary>
/// Orders unlockables for shop and wardrobe display, with helpers for each sort criterion.
/// </summary>
public class UnlockableComparer : IComparer<Unlockable>
{
	/// <summary>
	/// Priority of placeholder entries. Others is set to 999 so any type added later still gets a
	/// value below it.
	/// </summary>
	private enum EmptyUnlockableType
	{
		Empty,
		Random,
		Others = 999
	}

	/// <summary>
	/// Display order of cosmetic categories: Hats is 0 and Cards is 6. Undefined is pinned at 999
	/// so it stays above every named category.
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

	/// <summary>
	/// Currency order: Silver is 0, Gold 1, Xp 2. Undefined stays at 999 whatever is added before
	/// it.
	/// </summary>
	private enum CurrencyTypePriority
	{
		Silver,
		Gold,
		Xp,
		Undefined = 999
	}

	public int Compare(Unlockable x, Unlockable y)
	{
		return 0;
	}

	/// <summary>
	/// isAscending defaults to true, so callers that omit it get ascending tier order.
	/// </summary>
	public static int CompareByTier(Unlockable u1, Unlockable u2, string tab, bool isAscending = true)
	{
		return 0;
	}

	public static int CompareByPrice(Unlockable u1, Unlockable u2, string tab, bool isAscending = true)
	{
		return 0;
	}

	/// <summary>
	/// isCustomize picks between wardrobe and shop ordering.
	/// </summary>
	private static int BaseCompare(Unlockable u1, Unlockable u2, bool isCustomize)
	{
		return 0;
	}

	private static int CompareByIsEmptyUnlockable(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int ParseEmptyUnlockableTypePriority(string unlockableName)
	{
		return 0;
	}

	private static int CompareByOwned(Unlockable x, Unlockable y)
	{
		return 0;
	}

	private static int CompareByUnowed(Unlockable x, Unlockable y)
	{
		return 0;
	}

	private static int CompareByIsFavourited(Unlockable x, Unlockable y)
	{
		return 0;
	}

	/// <summary>
	/// validCurrencies limits which currencies in a recipe take part in the comparison.
	/// </summary>
	private static int CompareByRecipe(Unlockable u1, Unlockable u2, string[] validCurrencies)
	{
		return 0;
	}

	private static int CompareByRequirement(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByCurrencyType(Unlockable u1, Unlockable u2, string[] validCurrencies)
	{
		return 0;
	}

	private static int CompareByOnSale(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareBySeasonal(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByIsAvailable(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByIsLocked(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByFree(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByID(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByCosmeticType(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int CompareByTier(Unlockable u1, Unlockable u2, bool isAscending)
	{
		return 0;
	}

	private static int CompareByCosmeticName(Unlockable u1, Unlockable u2)
	{
		return 0;
	}

	private static int ParseCosmeticTypeToPriority(string currencyType)
	{
		return 0;
	}

	private static int ParseCurrencyTypeToPriority(string currencyType)
	{
		return 0;
	}
}
