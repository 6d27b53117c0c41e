using System.Linq;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LobbyHandlers;
using Handlers.MenuSceneHandlers;
using Managers;
using Managers.InfoManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The player's progress between matches, on the first scene: the main manager's balance manager (the
    /// wallet the start-up reads), its geese-lost and gifts managers, the customization panel's currency counters
    /// (the wallet's balances shown when the panel opens), screen 0's daily login panel, and the flight pass (screen 0's
    /// badge and the pass screen).
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildProgress(scr_MenuManager menus, MainManager manager)
        {
            // The main manager's progress parts and the customization panel's counters and achievements live on with
            // them: made once.
            if (manager.balanceManager == null)
            {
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
                AchievementsTab(customization);
                Child<AchievementsManager>(manager.gameObject, "AchievementsManager");
                StartSettings.FriendOfAnotherMachine(Handlers.VerificationHandler.I.backendUrl);
            }

            GameObject menuCanvas = menus.menus[0].transform.Find("Main Menu Canvas").gameObject;
            DailyLogin(menuCanvas);
            BattlePass(menuCanvas);
            OpeningGifts(menuCanvas);
            BuildGifting(Object.FindObjectOfType<PopupCanvas>(true).gameObject);
        }

        /// <summary>
        /// The customization panel's achievements tab (its toggle beside the item tabs'): its achievements sub-tab holds the
        /// achievement tiles (a column), each taking a click on its picture.
        /// </summary>
        static void AchievementsTab(PlayerCustomizationPanelHandler panel)
        {
            GameObject panelObject = panel.gameObject;
            CollectablesTabHandler tab = Child<CollectablesTabHandler>(panelObject, StartSettings.AchievementsTab);
            tab.id = StartSettings.AchievementsTab;
            tab.tabIndex = panel.tabs.Count;
            tab.toggle = Toggle(panelObject, StartSettings.AchievementsTab + " Toggle", StartSettings.AchievementsTabToggle, panel.tabsToggleGroup);
            tab.subTabPanel = Child<RectTransform>(tab.gameObject, "Sub Tabs");
            CustomizationTabHandler subTab = SubTab(tab, PlayerCustomizationPanelHandler.ACHIEVEMENTS_SUB_TAB, 0);
            GameObject content = subTab.GetContentContainer().gameObject;
            foreach (Rect place in StartSettings.AchievementTiles)
                AchievementTile(content, place);
            tab.subTabs = new SerializableDictionary<string, CustomizationTabHandler> { [PlayerCustomizationPanelHandler.ACHIEVEMENTS_SUB_TAB] = subTab };
            tab.subTabPanel.gameObject.SetActive(false);
            panel.tabs[StartSettings.AchievementsTab] = tab;
        }

        /// <summary>An achievement tile at its place: its picture (which takes the click), toggle, progress bar, loading and completed marks, and three reward slots.</summary>
        static void AchievementTile(GameObject content, Rect place)
        {
            Button picture = MatchScene.Button(content, "Achievement", place);
            GameObject go = picture.gameObject;
            Object.DestroyImmediate(picture);
            Handlers.PrefabAttachedHandlers.AchievementPrefabHandler tile = go.AddComponent<Handlers.PrefabAttachedHandlers.AchievementPrefabHandler>();
            tile.achievementImage = go.GetComponent<Image>();
            go.AddComponent<Handlers.PrefabAttachedHandlers.TOCContentTab.AchievementsData>();
            tile.achievementToggle = UI<Toggle>(go, "Toggle");
            tile.progress = UI<RectTransform>(go, "Progress");
            tile.loadingAnim = UI<RectTransform>(go, "Loading").gameObject;
            tile.loadingAnim.SetActive(false);
            var slots = new GameObject[3];
            var icons = new Image[3];
            var done = new GameObject[3];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = UI<RectTransform>(go, "Reward " + (i + 1)).gameObject;
                icons[i] = UI<Image>(slots[i], "Icon");
                icons[i].raycastTarget = false;
                done[i] = UI<RectTransform>(slots[i], "Redeemed").gameObject;
            }
            Set(tile, "rewardObjs", slots);
            Set(tile, "rewardIcons", icons);
            Set(tile, "rewardCompletedIcons", done);
            MatchScene.Parts(tile);
        }

        /// <summary>
        /// The gifts the player received: screen 0's Gifts button shows the opening panel (a screen of the popup canvas,
        /// covering the screen) with the gifts not opened yet; its open button opens the one chosen, its back button closes it.
        /// </summary>
        static void OpeningGifts(GameObject menuCanvas)
        {
            PopupCanvas popups = Object.FindObjectOfType<PopupCanvas>(true);
            GameObject screen = MatchScene.Button(popups.gameObject, StartSettings.GiftsScreen, StartSettings.FullScreen).gameObject;
            Object.DestroyImmediate(screen.GetComponent<Button>());
            screen.SetActive(false);
            Handlers.MenuSceneHandlers.OpeningGiftPanelHandler panel = screen.AddComponent<Handlers.MenuSceneHandlers.OpeningGiftPanelHandler>();
            GenericSelectionHandler chooser = UI<GenericSelectionHandler>(screen, "Gift Chooser");
            Set(chooser, "movingElement", UI<RectTransform>(chooser.gameObject, "Moving Gift").gameObject);
            Set(panel, "giftSelector", chooser);
            Button open = MatchScene.Button(screen, "Open Gift", StartSettings.OpenGiftButton);
            open.onClick.AddListener(panel.OpenGift);
            MainUIButtonHandler openHandler = open.gameObject.AddComponent<MainUIButtonHandler>();
            openHandler.button = open;
            Set(panel, "openGiftButton", MatchScene.Parts(openHandler));
            Button back = MatchScene.Button(screen, "Back", StartSettings.PanelButtons["Back"]);
            back.onClick.AddListener(popups.Close);
            Set(panel, "backButton", back);
            MatchScene.Parts(panel);
            MatchScene.Button(menuCanvas, "Gifts", StartSettings.GiftsButton).onClick.AddListener(() =>
            {
                popups.Open(StartSettings.GiftsScreen);
                panel.InitializeAvailableGifts();
            });
        }

        /// <summary>
        /// The flight pass: screen 0's badge (its click shows the pass screen), and the pass screen on the popup canvas
        /// (the global panels' battle pass panel, covering the screen): its tabs (a row, a tab a pass), its summary with
        /// the page's reward cards (each with its claim button), and its back button.
        /// </summary>
        static void BattlePass(GameObject menuCanvas)
        {
            Button badgeButton = MatchScene.Button(menuCanvas, "Flight Pass", StartSettings.FlightPassBadge);
            FlightPassMenuTimer badge = MatchScene.Parts(badgeButton.gameObject.AddComponent<FlightPassMenuTimer>());
            badgeButton.onClick.AddListener(badge.ShowFlightPass);

            PopupCanvas popups = Object.FindObjectOfType<PopupCanvas>(true);
            if (popups == null)
            {
                GameObject canvas = MatchScene.Canvas(Root("Popup Screens"), "Popup Screens Canvas");
                canvas.GetComponent<Canvas>().sortingOrder = StartSettings.PopupScreensSortingOrder;
                popups = canvas.AddComponent<PopupCanvas>();
            }
            GameObject screen = MatchScene.Button(popups.gameObject, MenuTimerScreens.FlightPassScreen, StartSettings.FullScreen).gameObject;
            Object.DestroyImmediate(screen.GetComponent<Button>());
            screen.SetActive(false);
            BattlePassPanelHandler panel = screen.AddComponent<BattlePassPanelHandler>();
            var prefabs = new GameObject("Flight Pass Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(screen.transform, false);

            // A pass's tab: its toggle (its picture takes the click), which switches the panel's summary to the tab's pass.
            GameObject tabObject = UI<RectTransform>(prefabs, "Flight Pass Tab").gameObject;
            ((RectTransform)tabObject.transform).sizeDelta = StartSettings.FlightPassTab;
            BattlePassTabHandler tab = MatchScene.Parts(tabObject.AddComponent<BattlePassTabHandler>());
            FullScreenTabUIButtonHandler tabButton = UI<FullScreenTabUIButtonHandler>(tabObject, "Tab Button");
            ((RectTransform)tabButton.transform).sizeDelta = StartSettings.FlightPassTab;
            Toggle toggle = tabButton.gameObject.AddComponent<Toggle>();
            toggle.targetGraphic = tabButton.gameObject.AddComponent<Image>();
            Set(tabButton, "toggle", toggle);
            MatchScene.Parts(tabButton);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(toggle.onValueChanged, tab.SetTabOn);
            Set(tab, "tabHandler", tabButton);
            Set(panel, "flightPassTabPrefab", tab);
            RectTransform tabs = UI<RectTransform>(screen, "Tabs");
            tabs.position = new Vector3(StartSettings.FlightPassTabs.x, StartSettings.FlightPassTabs.y, 0f);
            tabs.sizeDelta = StartSettings.FlightPassTabs.size;
            tabs.gameObject.AddComponent<HorizontalLayoutGroup>();
            Set(panel, "tabContainer", tabs.transform);
            Set(panel, "tabToggleGroup", tabs.gameObject.AddComponent<ToggleGroup>());

            // The summary of the pass selected: the page's reward cards, and the card of the reward selected (hidden).
            GameObject summary = UI<RectTransform>(screen, "Summary").gameObject;
            summary.SetActive(false);
            Set(panel, "summaryObj", summary);
            var rewards = new BattlePassRewardHandler[StartSettings.FlightPassRewardCards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                BattlePassRewardHandler card = RewardCard(summary, "Reward " + (i + 1), StartSettings.FlightPassRewardCards[i]);
                card.SetMaster(panel);
                ((Button)Field(card, "claimButton")).onClick.AddListener(() => { if (card.CachedReward is { } reward) panel.ClaimReward(reward.Key); });
                rewards[i] = card;
            }
            Set(panel, "passRewards", rewards);
            BattlePassRewardHandler selected = RewardCard(summary, "Selected Reward", StartSettings.FlightPassSelectedCard);
            selected.gameObject.SetActive(false);
            Set(panel, "selectedReward", selected);
            foreach (string name in new[] { "setActiveButtonModular", "purchaseButtonModular" })
                Set(panel, name, ModularButton(screen, name));
            MatchScene.Parts(panel);
            MatchScene.Button(screen, "Back", StartSettings.PanelButtons["Back"]).onClick.AddListener(popups.Close);
            Object.FindObjectsOfType<GlobalPanelsHandler>(true).First().battlePassPanel = panel;
        }

        /// <summary>A reward card at its place: its label, its claim and get-flight buttons, its marks of claimed, locked and needed.</summary>
        static BattlePassRewardHandler RewardCard(GameObject parent, string name, Rect place)
        {
            RectTransform rect = UI<RectTransform>(parent, name);
            rect.position = new Vector3(place.x, place.y, 0f);
            rect.sizeDelta = place.size;
            BattlePassRewardHandler card = rect.gameObject.AddComponent<BattlePassRewardHandler>();
            card.labelObj = UI<TextMeshProUGUI>(rect.gameObject, "Label").gameObject;
            card.labelObj.AddComponent<Outline>();
            Button claim = MatchScene.Button(rect.gameObject, "Claim", new Rect(place.x, place.y - place.height / 2f + StartSettings.FlightPassClaimButton.y, StartSettings.FlightPassClaimButton.width, StartSettings.FlightPassClaimButton.height));
            Set(card, "claimButton", claim);
            foreach (string field in new[] { "claimModularButton", "getFlightButtonModular" })
                Set(card, field, ModularButton(rect.gameObject, field));
            MatchScene.Parts(card);
            ((GameObject)Field(card, "rewardObj")).AddComponent<DotweenInterfaceController>();
            ((GameObject)Field(card, "claimedCheckmark")).AddComponent<DotweenInterfaceController>();
            return card;
        }

        /// <summary>A modular button (its button, images and text as parts, its theme's colours).</summary>
        static ModularUIButtonHandler ModularButton(GameObject parent, string name)
        {
            ModularUIButtonHandler button = MatchScene.Parts(UI<ModularUIButtonHandler>(parent, name));
            button.colorLibrary = StartSettings.ButtonColors;
            foreach (string group in new[] { "selectedObjs", "nonSelectedObjs", "inactiveObjs" }) Set(button, group, new GameObject[0]);
            return button;
        }

        static object Field(object component, string name) =>
            component.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(component);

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
