using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The serialized values of the player's progress between matches: the wallet's currencies (their
    /// colours), the customization panel's currency counters.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>The currencies the balance manager knows (BalanceManager.currencyInfos): the game's coin (its premium coin counts as it) and its event coin.</summary>
        public static CurrencyInfo[] CurrencyInfos() => new[]
        {
            new CurrencyInfo { id = "PAX", name = "Pax", ButtonData = new CurrencyInfo.CurrencyButtonData { FillColor = new Color(0.75f, 0.75f, 0.8f), TextColor = Color.black } },
            new CurrencyInfo { id = "PAXEVENT", name = "Event Pax", ButtonData = new CurrencyInfo.CurrencyButtonData { FillColor = new Color(1f, 0.8f, 0.2f), TextColor = Color.black } },
        };

        /// <summary>The customization panel's currency counters, by the wallet's currency they show, and where they lie.</summary>
        public static readonly (string currency, Rect place)[] CustomizationCounters =
        {
            ("PAX", new Rect(1200, 1020, 200, 60)), ("PAXEVENT", new Rect(1450, 1020, 200, 60)),
        };

        /// <summary>The daily login panel: its days, its claim button's place on screen 0 (under the right column), and the currency icons of its deposits.</summary>
        public const int DailyLoginDays = 7;
        public static readonly Rect DailyLoginClaimButton = new Rect(960, 380, 300, 80);
        public static readonly (string type, float min, float max)[] DailyLoginIcons = { ("PAX", 50f, 300f) };

        /// <summary>
        /// The flight pass: screen 0's badge (left of the middle, under the gifts), the pass screen (covering the screen, its
        /// canvas over the menu panels' and under the popups'), its row of tabs, and its reward cards (a page of them,
        /// side by side) with their claim buttons (at the card's foot), and the selected reward's card.
        /// </summary>
        public static readonly Rect FlightPassBadge = new Rect(560, 70, 300, 80);
        public const int PopupScreensSortingOrder = 7;
        public static readonly Rect FullScreen = new Rect(960, 540, 1920, 1080);
        public static readonly Vector2 FlightPassTab = new Vector2(300, 80);
        public static readonly Rect FlightPassTabs = new Rect(960, 900, 1500, 80);
        public static readonly Rect[] FlightPassRewardCards =
        {
            new Rect(560, 540, 180, 300), new Rect(760, 540, 180, 300), new Rect(960, 540, 180, 300), new Rect(1160, 540, 180, 300), new Rect(1360, 540, 180, 300),
        };
        public static readonly Rect FlightPassClaimButton = new Rect(0, 40, 160, 60);
        public static readonly Rect FlightPassSelectedCard = new Rect(1650, 540, 180, 300);

        /// <summary>The gifts: screen 0's Gifts button (beside the flight pass badge), the opening panel's screen name and its open button.</summary>
        public static readonly Rect GiftsButton = new Rect(900, 70, 300, 80);
        public const string GiftsScreen = "GiftsScreen";
        public static readonly Rect OpenGiftButton = new Rect(960, 300, 300, 80);

        /// <summary>The customization panel's achievements tab: its id, its toggle (left of the item tabs' toggles), and its tiles' places (a column).</summary>
        public const string AchievementsTab = "achievements";
        public static readonly Rect AchievementsTabToggle = new Rect(950, 900, 200, 80);
        public static readonly Rect[] AchievementTiles = { new Rect(700, 700, 400, 100), new Rect(700, 580, 400, 100), new Rect(700, 460, 400, 100) };

        /// <summary>The spotlight card's user index: the team whose win the win screen names (the ducks', RoleType.GetTeamIndex).</summary>
        public static readonly string SpotlightTeamIndex = ((int)ERoleFaction.Ducks).ToString();

        /// <summary>The lobby's summary button, the summary panel (left of the middle, clear of the lobby settings' rows and the HUD's buttons) and its close button.</summary>
        public static readonly Rect SummaryButton = new Rect(560, 1020, 200, 60);
        public static readonly Rect SummaryPanel = new Rect(620, 620, 540, 500);
        public static readonly Rect SummaryCloseButton = new Rect(620, 410, 160, 60);

        /// <summary>The modes the summary names (its names and their translation keys).</summary>
        public static readonly string[] SummaryModeNames = System.Enum.GetNames(typeof(EGameMode));
    }
}
