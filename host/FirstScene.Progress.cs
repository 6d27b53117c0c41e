using Handlers.LobbyHandlers;
using Handlers.MenuSceneHandlers;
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
    /// wallet the start-up reads), its geese-lost and gifts managers, the customization panel's currency counters
    /// (the wallet's balances shown when the panel opens) and screen 0's daily login panel.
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

            DailyLogin(menus.menus[0].transform.Find("Main Menu Canvas").gameObject);
        }

        /// <summary>
        /// Screen 0's daily login panel (its start-up sets it up): the week's seven days, the chest, and the claim
        /// button, which collects today's reward (the loop screen, for a week's loop pack, holds its own, hidden).
        /// </summary>
        static void DailyLogin(GameObject canvas)
        {
            GameObject go = UI<RectTransform>(canvas, "Daily Login").gameObject;
            go.SetActive(false);
            DailyLoginManager daily = go.AddComponent<DailyLoginManager>();
            daily.initialLoginRewardScreen = UI<RectTransform>(go, "Initial Screen").gameObject;
            daily.loopLoginRewardScreen = UI<RectTransform>(go, "Loop Screen").gameObject;
            daily.loopLoginRewardScreen.SetActive(false);
            daily.items = new DailyUnlockRewardHandler[StartSettings.DailyLoginDays];
            for (int day = 0; day < daily.items.Length; day++)
                daily.items[day] = MatchScene.Parts(UI<DailyUnlockRewardHandler>(daily.initialLoginRewardScreen, "Day " + (day + 1)));
            daily.initialLoginRewardClaimButton = ClaimButton(daily.initialLoginRewardScreen, daily);
            daily.loopLoginRewardClaimButton = ClaimButton(daily.loopLoginRewardScreen, daily);
            daily.initialLoginRewardClaimButtonDisabledTimer = UI<TextMeshProUGUI>(daily.initialLoginRewardScreen, "Timer");
            daily.loopLoginRewardClaimButtonDisabledTimer = UI<TextMeshProUGUI>(daily.loopLoginRewardScreen, "Timer");
            daily.initialTreasureGlyphHandler = MatchScene.Parts(UI<TreasureGlyphHandler>(daily.initialLoginRewardScreen, "Treasure Glyph"));
            daily.loopTreasureGlyphHandler = MatchScene.Parts(UI<TreasureGlyphHandler>(daily.loopLoginRewardScreen, "Treasure Glyph"));
            daily.initialTreasureAnimator = UI<Animator>(daily.initialLoginRewardScreen, "Chest");
            daily.loopTreasureAnimator = UI<Animator>(daily.loopLoginRewardScreen, "Chest");
            daily.notificationObj = UI<RectTransform>(go, "Notification").gameObject;
            // The currencies a deposit shows an icon for (a deposit of another is not shown).
            System.Type iconType = typeof(DailyLoginManager).GetNestedType("CurrencyIcon", System.Reflection.BindingFlags.NonPublic);
            var icons = System.Array.CreateInstance(iconType, StartSettings.DailyLoginIcons.Length);
            for (int i = 0; i < icons.Length; i++)
            {
                object icon = System.Activator.CreateInstance(iconType);
                var (type, min, max) = StartSettings.DailyLoginIcons[i];
                iconType.GetField("type").SetValue(icon, type);
                iconType.GetField("icon").SetValue(icon, MatchScene.Picture());
                iconType.GetField("minValue").SetValue(icon, min);
                iconType.GetField("maxValue").SetValue(icon, max);
                icons.SetValue(icon, i);
            }
            Set(daily, "currencyIcons", icons);
            go.SetActive(true);
        }

        /// <summary>A daily panel's claim button, at its place on screen 0: it collects the day's reward.</summary>
        static MainUIButtonHandler ClaimButton(GameObject screen, DailyLoginManager daily)
        {
            Button button = MatchScene.Button(screen, "Claim", StartSettings.DailyLoginClaimButton);
            button.onClick.AddListener(daily.CollectReward);
            MainUIButtonHandler handler = button.gameObject.AddComponent<MainUIButtonHandler>();
            handler.button = button;
            return MatchScene.Parts(handler);
        }
    }
}
