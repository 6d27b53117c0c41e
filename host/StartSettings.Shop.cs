using UnityEngine;

namespace Host
{
    /// <summary>
    /// The shop's and the customization panel's places (centres and sizes on a 1920 x 1080 screen), and the game
    /// backend's catalog file.
    /// </summary>
    public static partial class StartSettings
    {
        /// <summary>The catalog the start gives the game's backend (its offers and the unlockables by kind), beside the program.</summary>
        public const string BackendCatalog = "BackendCatalog.json";

        /// <summary>The customization panel's tab that shows the shop.</summary>
        public const string ShopTab = "shop";

        /// <summary>The shop's packs in a row, left of the gacha machine: the first's centre, the step to the next, a pack's size, its purchase button under its centre.</summary>
        public static readonly Vector2 FirstPack = new Vector2(400, 600), PackStep = new Vector2(250, 0), PackSize = new Vector2(220, 360);
        public static readonly Rect PurchaseButton = new Rect(0, -150, 200, 60);

        /// <summary>The customization panel's sub-tab toggles in a row (the first's centre, the step), and its tiles in a row.</summary>
        public static readonly Vector2 FirstSubTab = new Vector2(1200, 800), SubTabStep = new Vector2(200, 0), SubTabSize = new Vector2(180, 60);
        public static readonly Vector2 FirstTile = new Vector2(400, 600), TileStep = new Vector2(200, 0), TileSize = new Vector2(160, 160);
    }
}
