using Handlers.LobbyHandlers;
using Managers;
using Managers.InfoManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The player's progress between matches (issue 51), on the first scene: the main manager's balance manager (the
    /// wallet the start-up reads), its geese-lost and gifts managers, and the customization panel's currency counters
    /// (the wallet's balances shown when the panel opens).
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildProgress(scr_MenuManager menus, MainManager manager)
        {
            // The backend's session (the verification handler's) lives on across scenes: the match's end reports to it.
            Object.DontDestroyOnLoad(Handlers.VerificationHandler.I.gameObject);
            manager.balanceManager = Child<BalanceManager>(manager.gameObject, "BalanceManager");
            Set(manager.balanceManager, "currencyInfos", StartSettings.CurrencyInfos());
            manager.geeseLostManager = Child<GeeseLostManager>(manager.gameObject, "GeeseLostManager");
            manager.giftsManager = Child<GiftsManager>(manager.gameObject, "GiftsManager");

            PlayerCustomizationPanelHandler customization = Object.FindObjectOfType<PlayerCustomizationPanelHandler>(true);
            var counters = new CurrencyCustomizationHandler[StartSettings.CustomizationCounters.Length];
            for (int i = 0; i < counters.Length; i++)
            {
                var (currency, place) = StartSettings.CustomizationCounters[i];
                counters[i] = UI<CurrencyCustomizationHandler>(customization.gameObject, currency + " Counter");
                ((RectTransform)counters[i].transform).position = new Vector3(place.x, place.y, 0f);
                counters[i].currencyID = currency;
                MatchScene.Parts(counters[i]);
            }
            Set(customization, "currencyHandlers", counters);
        }
    }
}
