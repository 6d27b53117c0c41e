/*
 * Drives a daily check-in panel: it colours the today and bonus loot boxes, writes the streak and
 * prompt texts from the day's reward data, opens a loot-info popup or the chest panel when a prize
 * is picked, and closes itself or switches the main menu to its loot tab. Awake wires
 * LootChestController.OnPrizeSelected to ShowLootPopup, so picking a prize in the chest panel
 * re-enters this class. UpdateText only reads LevelLootBoxes and never creates them. ShowLootPopup
 * builds a loot-table cache on first use and reuses it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using GameAnalyticsSDK;
using Action = System.Action;
using Photon.Pun;


namespace Handlers.CommonHandlers
{
	public partial class TrackAdPanel : MonoBehaviour
	{
		/// <summary>
		/// RGBA colours for five chest tiers. GetColorByIndex maps indices 0 to 4 in declaration
		/// order and returns white for any other index.
		/// </summary>
		public static class CHESTSPRITECOLORS
		{
			public static Color32  CLASSIC = new(241, 83, 169, 255);
			public static Color32  RUBY = new(115, 247, 236, 255);
			public static Color32  EMERALD = new(116, 241, 152, 255);
			public static Color32  EPIC = new(7, 236, 255, 255);
			public static Color32  GOLD = new(255, 138, 7, 255);
            
			/// <summary>
			/// For example, index 3 gives EPIC and index 5 or -1 gives Color.white, converted to
			/// Color32.
			/// </summary>
			public static Color32 GetColorByIndex(int index)
			{
				return index switch
				{
					0 => CLASSIC,
					1 => RUBY,
					2 => EMERALD,
					3 => EPIC,
					4 => GOLD,
					_ => Color.white
				};
			}
		}
															   
		[SerializeField] public GameObject LevelPipPrefab = null;
		[SerializeField] public GameObject LevelLootboxPrefab = null;
		[SerializeField] public GameObject ProgressContainer = null;
		[SerializeField] public GameObject LevelLootboxContainer = null;
		[SerializeField] public GameObject LevelPipContainer = null;
		[SerializeField] public Image CurrentProgress = null;
		[SerializeField] public Image TopProgressSprite = null;
		[SerializeField] public Transform DailyTargetPointer = null;
		[SerializeField] public GameObject InfoPopupBlocker = null;
		[SerializeField] public MainUIButtonHandler MainButtonUI = null;
		[SerializeField] public Button WatchAdButton = null;
		[SerializeField] public LootChestController LootChestPanel = null;
		[SerializeField] public LootInfoPopup LootPopUpPanel = null;
		[SerializeField] public ScrollRect TrailScroll = null;
		[SerializeField] public Button backButton = default!;
		[SerializeField] public LootChestColorizer[] RewardLootChests;
		[SerializeField] public TextMeshProUGUI StreakText = null;
		[SerializeField] public TextMeshProUGUI PromptText = null;
		
		/// <summary>
		/// Outer key is a key of the shop's LootBoxData.prizes. Inner keys are "daily", "streak_2"
		/// and "streak_3". ShowLootPopup fills it once, the first time the shop data has entries.
		/// </summary>
		private Dictionary<string, Dictionary<string, LootPrize>> CachedLootTable;
		private List<LevelPip> LevelPips = null;
		/// <summary>
		/// UpdateText treats element 1 as today's box and element 2 as the bonus box, and skips
		/// each one when the list is null or too short.
		/// </summary>
		private List<LevelLootBox> LevelLootBoxes = null;
		private List<Selectable> allSelectables;

		private bool refreshRects = false;

		private int SpacingPerLevel = 55;
		private int DefaultShowLevels = 18;
		bool init = false;
        bool SetDailyGoal = false;
        bool IsSetup = false;


		/// <summary>
		/// Awake runs once per instance, so the prize-selected handler is subscribed once and stays
		/// subscribed for the object's lifetime.
		/// </summary>
		void Awake() 
		{
			allSelectables = PanManager.Select(transform).Selectables;
			LootChestPanel.OnPrizeSelected += ShowLootPopup;
		}

		void SetupPanel()
        {
        }

        public void OnEnable() 
		{
            SetupPanel();
            PanManager.Select(transform, false);
        }

		public void Init()
        {
		}

        public void UpdateDailyGoal()
		{
		}

		/// <summary>
		/// The streak branch runs only after the welcome tutorial, at a nonzero player level and
		/// with daily check-in enabled. Any other case falls through to the level-requirement
		/// prompt at the end.
		/// </summary>
		public void UpdateText(AdRewardData rewardData)
		{
			if (Localization.CurrentLang == SystemLanguage.Unknown)
			{
				Localization.SetAllText();
			}
			if (GameState.WelcomeTutorialPlayed && GameState.PlayerLevel != 0 && Settings.Status.EnableDailyCheckin)
			{
				// The day shown counts today once today's reward is achieved. For example,
				// CurrentDays 4 with TodayRewardAchieved shows "DAY 5".
				int todayCounted = rewardData.TodayRewardAchieved ? 1 : 0;
				StreakText.text = "DAY " + (rewardData.CurrentDays + todayCounted);
				DailyCheckinManager checkinManager = DailyCheckinManager.Instance;
				Color todayColor = checkinManager.GetStreakColor(rewardData.TodayLootBox.Rarity);
				Color bonusColor = checkinManager.GetStreakColor(rewardData.StreakWinnerBonusLootBox.Rarity);
				LevelLootBox todayLootBox = LevelLootBoxes?.Count > 1 ? LevelLootBoxes[1] : null;
				if (todayLootBox != null)
				{
					todayLootBox.OverrideLootboxTier(todayColor);
				}
				LevelLootBox bonusLootBox = LevelLootBoxes?.Count > 2 ? LevelLootBoxes[2] : null;
				if (bonusLootBox != null)
				{
					bonusLootBox.OverrideLootboxTier(bonusColor);
				}
				// Alpha is forced to 1 after the boxes are tinted, so the texts stay fully opaque
				// even if a rarity colour is translucent.
				todayColor.a = 1f;
				bonusColor.a = 1f;
				StreakText.color = todayColor;
				PromptText.color = bonusColor;
				PromptText.fontSize = 14;
				// Default prompt. It is kept whenever no later branch assigns text, for example at
				// player level 25 or above.
				string text = TLocalization.Get(loc.T.general_press_here_to_view_your_streak_rewards_bonus);
				if (rewardData.TodayRewardAchieved)
				{
					// Inside this branch todayCounted is always 1, so this inner case never runs.
					if (todayCounted == 0)
					{
						StreakText.text = TLocalization.Get(loc.T.general_select_here_to_recieve_your_streak_reward);
						StreakText.fontSize = 13;
					}
					else
					{
						text = string.Concat(new string[] {
							TLocalization.Get(loc.T.general_tomorrow_is_the_last_day_of_your_streak), 
							"\n", 
							TLocalization.Get(loc.T.general_play_once_to_unlock), 
							" ", 
							rewardData.TodayLootBox.DisplayName,	
							" ",
							TLocalization.Get(loc.T.general_r_streak_reward)
						});
					}
				}
				else
				{
					// True when no game was finished today. It is also true at levels 15 to 17
					// when the last-day level is below 18 or above the streak-winner threshold,
					// using the level-17 threshold at 17 and the level-16 threshold at 15 and 16.
					// For example, at level 16 with a last-day level of 10, noGames is true even
					// after games were finished.
					bool noGames = 
                        rewardData.TodayGamesFinished == 0 || 
							(GameState.PlayerLevel >= 15 && GameState.PlayerLevel <= 17 
                            && (rewardData.CurrentTodayLevelOnLastDay < 18
                                || rewardData.CurrentTodayLevelOnLastDay > (GameState.PlayerLevel == 17 ?
                                        DailyCheckinManager.Instance.LootBoxDropData.streak_winner_level_17
                                        : DailyCheckinManager.Instance.LootBoxDropData.streak_winner_level_16)
                                        )
                                   );

					// Only StreakText changes here. PromptText still receives the default text at
					// the end.
					if (rewardData.TodayGamesWon == 0 && noGames)
					{
						StreakText.text = TLocalization.Get(loc.T.general_start_a_streak_and_unlock_more_daily_rewards);
						StreakText.fontSize = 13;
					}
					else
					{
						PromptText.fontSize = 12;
						// The checks run in order: level 0, then exactly one finished game, then
						// levels below 18 by wins, then levels below 25. The first match decides
						// the text.
						if (GameState.PlayerLevel == 0)
						{
							text = TLocalization.Get(loc.T.general_win_your_first_game_to_unlock_your_daily_loot);
						}
                        else if(rewardData.TodayGamesFinished == 1 )
                        {
                            text = TLocalization.Get(loc.T.general_on_your_last_day_quit_one_round_guaranteed_r_streak_reward);
                        }
						else if (GameState.PlayerLevel < 18)
						{
							// Zero or one win chooses a message by whether fewer than five games
							// were finished. Two and three wins have fixed messages, and four or
							// more wins fall to the default.
							switch (rewardData.TodayGamesWon)
							{
								case 0:
								case 1:
									text = (rewardData.TodayGamesFinished < 5) ? TLocalization.Get(loc.T.general_win_r_games_to_unlock_your_daily_r_streak_reward)
																		: TLocalization.Get(loc.T.general_win_r_games_to_unlock_your_daily_reward);
									break;
								case 2:
                                    text = TLocalization.Get(loc.T.general_r_is_unlocked_win_1_more_game_to_unlock_your_streak_reward);
                                    break;
								case 3:
									text = TLocalization.Get(loc.T.general_r_is_unlocked_quit_1_more_game_to_unlock_your_streak_reward);
									break;
								default:
									text = TLocalization.Get(loc.T.general_win_your_first_game_to_unlock_your_daily_loot);
									break;
							}
						}
						else if (GameState.PlayerLevel < 25)
						{
							// A last-day level above the level-25 threshold overrides the win
							// count and shows the streak-ended message.
							if (rewardData.CurrentTodayLevelOnLastDay > DailyCheckinManager.Instance.LootBoxDropData.streak_winner_level_25)
							{
								text = TLocalization.Get(loc.T.general_r_is_unlocked_but_the_loss_has_ended_your_streak_from_continuing);
							}
							else
							{
								switch (rewardData.TodayGamesWon)
								{
									case 0:
										text = (rewardData.TodayGamesFinished < 4) ? TLocalization.Get(loc.T.general_win_four_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus)
                                                                            : TLocalization.Get(loc.T.general_win_game_and_quit_any_other_game_to_keep_your_streak_alive_and_unlock_the_streak_bonus);
										break;
									case 1:
                                        text = TLocalization.Get(loc.T.general_not_unlocked_win_three_more_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus);
										break;
									case 2:
                                        // The level-25 threshold is passed as the format argument
                                        // for the target level in the message.
                                        text = TLocalization.Get(loc.T.general_to_keep_your_streak_alive_make_sure_you_hit_level_r_before_you_lose_tomorrow, new object[] { DailyCheckinManager.Instance.LootBoxDropData.streak_winner_level_25 });
										break;
									case 3:
										text = TLocalization.Get(loc.T.general_r_is_unlocked_quit_1_more_game_to_unlock_your_streak_reward);
										break;
									default:
										text = (rewardData.TodayGamesFinished < 5) ? TLocalization.Get(loc.T.general_win_four_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus)
																		 : TLocalization.Get(loc.T.general_win_r_games_to_unlock_your_daily_reward);
										break;
								}
							}
						}
					}
				}
				PromptText.text = text;
				// The early return stops the level-requirement prompt below from overwriting the
				// streak prompt.
				return;
			}
			PromptText.fontSize = 14;
			// DailyCheckinWithLootboxes is formatted into the text as the level to reach.
			PromptText.text = TLocalization.Get(loc.T.general_reach_level_r_to_unlock_daily_check_in_rewards, new object[] { Settings.Status.DailyCheckinWithLootboxes });
		}
		/// <summary>
		/// The chest panel is shown and given the -1 reward code before the manager assigns the
		/// reward. The flag passed is whether LastLevel equals -999.
		/// </summary>
		public void ShowLootBox()
		{
			LootChestPanel.gameObject.SetActive(true);
			LootPopUpPanel.gameObject.SetActive(false);
			LootChestPanel.GiveRewards(null, -1, null);
			DailyCheckinManager.Instance.AssignRewardToPlayer(GameState.LastLevel == -999);
		}

		/// <summary>
		/// Opens lootbox popup with info about prizes in lootbox
		/// on 0th level - we're selecting Streak Surprise
		/// else: shift lootLevel to the base (1st level)
		/// </summary>
		public void ShowLootPopup(int lootLevel)
		{
			// Level 0 is routed to the chest panel with code -2 instead of the info popup, and the
			// blocker is activated. HandleRewardGraph(-2) is called both before and after
			// GiveRewards.
			if (lootLevel == 0)
			{
				LootChestPanel.gameObject.SetActive(true);
				LootPopUpPanel.gameObject.SetActive(false);
				LootChestPanel.HandleRewardGraph(-2);
				InfoPopupBlocker.SetActive(true);
				LootChestPanel.GiveRewards(null, -2, null);
				LootChestPanel.HandleRewardGraph(-2);
				return;
			}
			
			// Chests are looked up from the children only when none were assigned, including
			// inactive ones being excluded by the default GetComponentsInChildren.
			if (RewardLootChests == null || RewardLootChests.Length == 0) RewardLootChests = GetComponentsInChildren<LootChestColorizer>(); 
			
        	// Without a progress script the method returns with both panels left as they were.
        	if (BaseProgressScript.Instance == null)
        	    return;

			CachedLootTable ??= new();
			// The cache is built once: only while it is still empty and only if the shop has
			// prizes. Later shop changes are not picked up.
			if (CachedLootTable.Count == 0 && InGameShop.Instance.LootBoxData.prizes.Count > 0)
			{
				foreach (KeyValuePair<string, ABTestLootBox> keyValuePair in InGameShop.Instance.LootBoxData.prizes)
				{
					Dictionary<string, LootPrize> Rewards = new();
					Rewards.Add("daily", keyValuePair.Value.dailyLootBox);
					Rewards.Add("streak_2", keyValuePair.Value.streakWinner);
					Rewards.Add("streak_3", keyValuePair.Value.streakWinnerBonus);
					CachedLootTable.Add(keyValuePair.Key, Rewards);
				}
			}

			// The stored level is one above lootLevel. For example, lootLevel 6 reads the prize of
			// level 7.
			LootPrize currentReward = BaseProgressScript.Instance.GetPrizeInLevel(Convert.ToInt32(lootLevel + 1f));
			// Negative levels are streak rewards. They first try the cached table under
			// DailyCheckinWithLootboxes, matched by the level prize's AssetId. Otherwise they use
			// the drop data, taking "streak_2" for -1 and "streak_3" for any other negative level.
			if (lootLevel <= -1)
			{
				if (CachedLootTable.TryGetValue(Settings.Status.DailyCheckinWithLootboxes, out var cachedPrizes) && cachedPrizes.ContainsKey(currentReward.AssetId))
				{
					currentReward = cachedPrizes[currentReward.AssetId];
				}
				else
				{
					currentReward = DailyCheckinManager.Instance.LootBoxDropData.prizes[lootLevel == -1 ? "streak_2" : "streak_3"];
				}
			}
			
			// Integer division picks a chest per seven levels. For example, 15 / 7 is 2, and -1 /
			// 7 is 0. With no chests, Clamp(0, 0, -1) returns -1, which the next line checks.
			var idx = Mathf.Clamp(lootLevel / 7, 0, RewardLootChests.Length-1);
			// The streak codes -1 and -2 are stored as the chest type directly. Any other level
			// stores the prize's own Level.
			if (idx != -1) RewardLootChests[idx].lootChestType = lootLevel is -1 or -2 ? lootLevel : currentReward.Level;
			LootPopUpPanel.UpdatePopup(currentReward);
			LootChestPanel.gameObject.SetActive(false);
			LootPopUpPanel.gameObject.SetActive(true);
		}

		/// <summary>
		/// Runs only while a touch is active. It searches inactive children too, so it can mark the
		/// popup's back button before the button is shown.
		/// </summary>
		public void RemovePopupBackActionIfTouched()
		{
			if (Input.touchCount > 0)
			{
				BacktrackNavActionButton back = LootPopUpPanel.GetComponentInChildren<BacktrackNavActionButton>(true);
				back.PointerNotMouse = true;
			}
		}

		void Update()
        {
		}

        /// <summary>
        /// Besides setting the flag, this tells the parent LandingFooter that the panel changed.
        /// </summary>
        public void RefreshRects()
		{
			refreshRects = true;
			GetComponentInParent<LandingFooter>().PanelChanged();
		}

		public void ClosePanel()
		{
			MainMenuWalletController.Instance.SetWalletVisible(false);
			// Every entry of the PLAY layer is closed only if that layer is found. The panel is
			// disabled either way.
			if (ILayerManager.TryGetLayer(Layer.PLAY, out ILayer play)) play.CloseAll(true);
			DisableAfterFrames();
		}

		/// <summary>
		/// Returns at player level 0 before the analytics event is sent. When highlighting is on
		/// and the game is online, it switches the main menu to the loot tab. Otherwise it only
		/// disables this panel.
		/// </summary>
		public void SelectWatchAdsButtonInMainMenu()
        {
			if (GameState.PlayerLevel == 0) return;

            GameAnalytics.NewDesignEvent("ui:reenagement_tab_opened");

            if (Settings.Status.EnableLootboxHighlight && !Settings.Status.IsOffline)
			{
				MainMenuPanelManager pmanager = MainMenuLayer.Instance.GetComponent<MainMenuPanelManager>();
                TrackAdPanel adPanel = TrackAdPanel.Instance;
				//open lootbox tab in mainmenu
				AnalyticsService.Analytics.TrackCustomEvent(
					$"[LootboxEvent]LootboxTrackAdPanelClosed_PlayerLevel={GameState.PlayerLevel}");

				if (pmanager)
				{
                    // Panel 0 is selected before panel 1, so panel 1 is always re-selected even if
                    // it was already active.
                    pmanager.SelectPanel(0);
					pmanager.SelectPanel(1);
					adPanel.RefreshRects();
					RectTransform containerRT = pmanager.panels[1].planetsContainer.GetComponent<RectTransform>();

					// Canvases are updated first so the immediate layout rebuild of the planets
					// container works from the sizes after the panel switch in this same frame.
					Canvas.ForceUpdateCanvases();
					LayoutRebuilder.ForceRebuildLayoutImmediate(containerRT);

					// This runs only when the main menu panel manager exists. Without one, nothing
					// is disabled in this branch.
					adPanel.DisableAfterFrames();
				}
			}
			else
			{
				DisableAfterFrames();
			}
		}
	}
}
