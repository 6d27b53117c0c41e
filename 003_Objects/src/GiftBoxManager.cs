using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gift boxes: their pictures and names, and the gifting rules (each box's price, the XP a
/// box needs, the boxes a day).
/// </summary>
public class GiftBoxManager : Singleton<GiftBoxManager>
{
    [Serializable]
    public class GiftingVariables
    {
        public List<int> giftBoxPrices = new List<int>();
        public int xpRequiredPerGiftbox = 100;
        public int maxGiftBoxAllowedPerDay = 1;
    }

    public Sprite[] giftBoxSprites = new Sprite[1];
    public List<string> GiftBoxNames = new List<string>();
    public GiftingVariables GlobalVariables = new GiftingVariables();
}
