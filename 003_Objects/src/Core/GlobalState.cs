using System;

namespace Core
{
    /// <summary>
    /// The game's global settings: the store environment purchases use, from the setting
    /// STORE_ENVIRONMENT (PRODUCTION by default, or SANDBOX).
    /// </summary>
    public partial class GlobalState
    {
        private static GlobalState instance;

        public static GlobalState Instance => instance ??= new GlobalState();

        public Services.StoreEnvironment StoreEnvironment { get; set; } =
            Enum.TryParse(Environment.GetEnvironmentVariable("STORE_ENVIRONMENT"), true, out Services.StoreEnvironment environment)
                ? environment
                : Services.StoreEnvironment.PRODUCTION;
    }

    /// <summary>The localization keys the game's code names.</summary>
    public static class STR
    {
        public const string SHOP_IAP_PURCHASE = "STEAM/ShopMenu/Store/Misc/SHOP_IAP_PURCHASE";
    }

    /// <summary>The application calls the game makes: opening pages in the browser.</summary>
    public static class Application
    {
        public static void OpenURL(string url) => UnityEngine.Application.OpenURL(url);
    }
}
