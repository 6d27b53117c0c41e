/*
 * Holds serializable data for the claw machine screens. Banner colors are kept as strings. The
 * front panel record carries the unlock state, the play, machine and wallet costs, and the user's
 * wallet and currency info. Sprite renderers hold the seasonal machine art.
 */
using System;
using Objects;
using Assets.Scripts.Objects;
using UnityEngine;
using Random = UnityEngine.Random;

namespace ClawMachine
{
    [Serializable]
    public class BannerColor
    {
        public string headerColor;
        public string bodyColor;
        public string bodyTextColor;
    }
    
    [Serializable]
    public partial class FrontPanelData
    {
        public bool isUnlocked;
        public GachaCost costToPlay;
        public GachaCost costForMachine;
        public GachaCost wallet;
        public UserWallet userWallet;
        public CurrencyInfo currencyInfo;
    }

    [Serializable]
    public partial class GachaSeasonalData
    {
        public SpriteRenderer machineImage;
        public SpriteRenderer machineHighlightImage;
    }
}
