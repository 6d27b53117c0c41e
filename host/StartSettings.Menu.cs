using System.Collections.Generic;
using Handlers.MenuSceneHandlers;
using UnityEngine;

namespace Host
{
    /// <summary>The menu's serialized values: where screen 0's buttons and the popups' buttons lie, and the values its buttons pass.</summary>
    public static partial class StartSettings
    {
        /// <summary>Screen 0's buttons (centre and size, in pixels), in a column on the left of the create-game button.</summary>
        public static readonly Dictionary<string, Rect> MenuButtons = new()
        {
            ["Quick Play"] = new Rect(200, 980, 300, 80),
            ["Explore"] = new Rect(200, 880, 300, 80),
            ["Lounge"] = new Rect(200, 780, 300, 80),
            ["Refresh Rooms"] = new Rect(200, 680, 300, 80),
            ["Join Room"] = new Rect(200, 580, 300, 80),
            ["Settings"] = new Rect(200, 480, 300, 80),
            ["Customize"] = new Rect(200, 380, 300, 80),
            ["Shop"] = new Rect(200, 280, 300, 80),
            ["Discord"] = new Rect(200, 180, 300, 80),
            ["Quit"] = new Rect(200, 80, 300, 80),
            ["Refresh Data"] = new Rect(1760, 980, 300, 80),
            ["Find Refresh"] = new Rect(1760, 880, 300, 80),
            ["Find Filter"] = new Rect(1760, 780, 300, 80),
            ["Join Game"] = new Rect(1760, 680, 300, 80),
        };

        /// <summary>The find-game filter menu's dropdowns, shown while it is open: a column over the rooms list (empty while the filter opens).</summary>
        public static readonly Dictionary<string, Rect> FindFilters = new()
        {
            ["Language Filter"] = new Rect(1350, 880, 300, 80), ["Mode Filter"] = new Rect(1350, 780, 300, 80), ["Map Filter"] = new Rect(1350, 680, 300, 80),
        };

        /// <summary>A popup's first and second buttons.</summary>
        public static readonly Rect[] PopupButtons = { new Rect(760, 300, 300, 80), new Rect(1160, 300, 300, 80) };

        /// <summary>The popups' canvas lies over the menu's.</summary>
        public const int PopupSortingOrder = 10;

        /// <summary>The popups the global panels hold: one button, two buttons (with a checkbox) and the error's details.</summary>
        public static readonly GenericPopupHandler.PopupVariant[] PopupVariants =
        {
            GenericPopupHandler.PopupVariant.OneButton, GenericPopupHandler.PopupVariant.TwoButtons, GenericPopupHandler.PopupVariant.Error_Details
        };

        /// <summary>The region dropdowns' options: none preferred first, then the regions a game is made in.</summary>
        public static readonly List<string> MenuRegions = new() { "Any", "EU", "US", "Asia" };

        /// <summary>The texts of the chat check's screens: 13 (chat allowed) and 15 (chat banned).</summary>
        public static readonly (int screen, string text)[] ChatScreenTexts =
        {
            (13, "Chat is on: you can talk with the other players."), (15, "Your account is banned from the chat: you can play, but not talk.")
        };

        /// <summary>The translation manager's folder, under StreamingAssets (bundled) and persistentDataPath (downloaded).</summary>
        public const string TranslationDirectory = "Translations";

        /// <summary>The map the Explore button explores, the customization tab its button opens, the community link.</summary>
        public const EMap ExploreMap = EMap.GooseChapel;
        public const string CustomizationSubTab = "Hats";
        public const string DiscordUrl = "https://discord.com/";

        /// <summary>The rooms list: the lobby's rows of the player's region (none preferred), its sort arrows blank.</summary>
        public static void Apply(RoomsListHandler rooms)
        {
            rooms.preferredRegion = "";
            rooms.roomHandlers = new List<RoomPrefabHandler>();
            rooms.emptySprite = rooms.ascendingArrowSprite = rooms.descendingArrowSprite = MatchScene.Picture();
        }
    }
}
