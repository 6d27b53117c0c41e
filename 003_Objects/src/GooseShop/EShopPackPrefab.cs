/*
 * Serializable enum of shop pack kinds: three numbered packs, a full pack and a currency pack.
 */
using System;

namespace GooseShop;

[Serializable]
public enum EShopPackPrefab
{
    ShopPackOne,
    ShopPackTwo,
    ShopPackThree,
    ShopPackFull,
    ShopPackCurrency
}
