/*
 * Drives the lobby's room list and its filter panel: it turns filter widgets into a matchmaking
 * filter string, creates one UI entry per returned room, hides entries that the map and mode
 * filters reject, and reorders entries by a chosen column. ApplyFilters is the hub: it either
 * stores a generated filter string in NetworkingManager.matchmakingProperties and starts a
 * filtered search, or starts a plain refresh through FilterWithRefresh, and then snapshots the
 * widget state. The snapshot lives in instance temp fields and in static Session fields, so it
 * outlives any single instance of this component; OnEnable resets the filters only while no
 * snapshot exists. InstantiateRooms fills roomHandlers, SortRooms reorders that list and
 * DestroyRooms empties it, while Update maps gamepad buttons to play, search and filter-panel
 * actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using I2.Loc;
using Objects.UI;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using AnalyticsHandler = Handlers.GameHandlers.AnalyticsHandler;
using General = Objects.PlayerRoles.General;
using NetworkingManager = Managers.NetworkingManager;

namespace Handlers.MenuSceneHandlers {
	public partial class RoomsListHandler : MonoBehaviour {
		/// <summary>
		/// A sort state is one column flag OR'd with one direction flag, e.g. Name | Descending = 1
		/// + 32 = 33; None (0) matches no case in SortRooms, so the rooms keep their order.
		/// </summary>
		[Flags]
		public enum Sort {
			None = 0,
			Name = 1,
			Players = 2,
			Map = 4,
			Ping = 8,
			Ascending = 16,
			Descending = 32,
			Gamemode = 64
		}

		/// <summary>
		/// Parent transform of every created room entry; the sibling order under it is the
		/// on-screen order that SortRooms sets.
		/// </summary>
		[Header("Room List")] public Transform roomsContainer;
		/// <summary>
		/// Searched by roomUIType in GetRoomUIPrefab; element 0 is the fallback when no type
		/// matches, so the array must not be empty.
		/// </summary>
		public RoomUIPrefab[] roomPrefabs;
		public MainUIButtonHandler refreshRoomsButton;
		public MainUIButtonHandler playButton;
		/// <summary>
		/// The empty sprite clears all five column header images before ChangeSortingType puts an
		/// arrow on the active column.
		/// </summary>
		public Sprite emptySprite;
		public Sprite ascendingArrowSprite;
		public Sprite descendingArrowSprite;
		public Image nameImage;
		public Image playersImage;
		public Image mapImage;
		public Image pingImage;
		public Image gamemodeImage;

		[Header("Filter")] public MultiSelectDropdown gameModeFilterDropdown;

		public TMP_Dropdown languageFilterDropdown;
		public MultiSelectDropdown mapFilterDropdown;
		public TMP_Dropdown voiceChatDropdown;
		public Toggle levelGateFilterToggle;
		public Toggle matureFilterToggle;
		public MainUIButtonHandler applyFilterButton;
		public Animator filterAnimator;
		/// <summary>
		/// Holds the selection to restore when the panel closes, and also acts as the "panel open"
		/// flag: OpenFilterPanel and the Y button do nothing while it is set, and ApplyFilters and
		/// DestroyRooms set it back to null.
		/// </summary>
		public GameObject filterObjectToSelectWhenClosed;
		/// <summary>
		/// Set when a search starts through ApplyFilters or FilterWithRefresh; Filter reads it to
		/// show the "Refreshing" label and disable the refresh button.
		/// </summary>
		bool pendingRefresh;

		/// <summary>
		/// True after a non-instant ApplyFilters and false after an instant one or after
		/// ResetDelayRoomList; ShouldDelayRoomList reports it only while no filter is active.
		/// </summary>
		bool pendingRoundTrips;

		[SerializeField] TMP_Text levelGateFilterLabel;
		
		
		/// <summary>
		/// Snapshot of the widget values taken by the last non-instant ApplyFilters;
		/// WasAnyNewFiltersApplied compares the live widgets against it, and null lists count as
		/// changed.
		/// </summary>
		List<int> tempModeValue;
		bool tempMatureValue, tempLevelGateValue;
		List<int> tempMapValue;
		int tempLanguageValue, tempVoiceValue;

		/// <summary>
		/// One handler per created room, including entries hidden by the map or mode filter;
		/// SortRooms replaces this list with a reordered copy.
		/// </summary>
		public List<RoomPrefabHandler> roomHandlers;
		/// <summary>
		/// Indexed by the game-mode dropdown's clickedValue to get the mode id written into filter
		/// strings; index 0 and out-of-range indices are never looked up.
		/// </summary>
		public List<int> GameModeFieldRefIds;
		Sort currentSortingType;
		
		[SerializeField] GamepadNavHelper gamepadNavHelper;
		int currentIndex;

		
		/// <summary>
		/// Static copies of the applied filter state, shared by every instance for as long as the
		/// process runs. OnEnable treats a null SessionModeValue as "filters never applied", and
		/// the two list fields point at the same list objects as the temp fields.
		/// </summary>
		private static List<int> SessionModeValue;
		private static bool SessionMatureValue, SessionLevelGateValue;
		private static List<int> SessionMapValue;

		/// <summary>
		/// PlayerPrefs keys under which ApplyFilters stores the language and voice-chat dropdown
		/// indices.
		/// </summary>
		public const string filterLanguagePrefsKey = "filter language key";
		public const string filterVoiceChatPrefsKey = "filter voice chat preference key";

		/// <summary>
		/// Subscribes CloseFilterPanelInstant to deep-link arrivals, so an incoming link closes the
		/// panel at once. Until a non-instant apply has run, each enable calls RefreshFilters,
		/// which resets the widgets and starts a search.
		/// </summary>
		void OnEnable() {
			UniversalDeepLinker.DeeplinkArrivedEvent += CloseFilterPanelInstant;
			if (SessionModeValue == null) { RefreshFilters(); }
		}

		/// <summary>
		/// Does nothing while the create-room tab is open. On the room-list tab it disables gamepad
		/// selections, RTab plays and RTrigger searches; on other tabs it re-enables selections.
		/// </summary>
		void Update() {
			if (!LobbyMainPanelHandler.Instance.IsOnTab(ELobbyTab.CreateRoom)) {
				if (LobbyMainPanelHandler.Instance.IsOnTab(ELobbyTab.RoomList)) {
					gamepadNavHelper.DisableGamepadSelections();
					
					if (NewInput.GetButtonDown(NewInput.Gameplay.RTab)) { playButton.CallPlay(); }

					if (NewInput.GetButtonDown(NewInput.Gameplay.RTrigger)) {
						// When the refresh button's last action succeeded, the trigger runs the
						// doNothing coroutine instead of a new search.
						StartCoroutine(refreshRoomsButton.lastActionSuccess ? GamepadNavHelper.doNothing() : 
							LobbyMainPanelHandler.Instance.SearchRoom());
					}
				}
				else {
					gamepadNavHelper.EnableGamepadSelections();
				}

				// On the find-game tab, A starts SearchInstance only after a successful refresh,
				// and Y opens the filter panel only when it is not already open.
				if (LobbyMainPanelHandler.Instance.IsOnTab(ELobbyTab.FindGame)) {
					if (NewInput.GetButtonDown(NewInput.Gameplay.A)) {
						if (refreshRoomsButton.lastActionSuccess) { LobbyMainPanelHandler.Instance.SearchInstance(); }
					}

					if (NewInput.GetButtonDown(NewInput.Gameplay.Y) && filterObjectToSelectWhenClosed == null) {
						OpenFilterPanel();
					}
				}
			}
		}

		/// <summary>
		/// Puts the widgets back to the stored session state. It sends the game-mode and map values
		/// through SetValue one at a time, sets the toggles without firing change events, and takes
		/// language and voice from the instance temp fields. With no stored session it changes
		/// nothing.
		/// </summary>
		public void DiscardFilters() {
			if (SessionModeValue != null) {
				for (int i = 0; i < SessionModeValue.Count; i++) {
					gameModeFilterDropdown.SetValue(SessionModeValue[i]);
				}

				matureFilterToggle.SetIsOnWithoutNotify(SessionMatureValue);
				levelGateFilterToggle.SetIsOnWithoutNotify(SessionLevelGateValue);
				
				for (int i = 0; i < SessionMapValue.Count; i++) {
					mapFilterDropdown.SetValue(SessionMapValue[i]);
				}

				languageFilterDropdown.SetValueWithoutNotify(tempLanguageValue);
				voiceChatDropdown.SetValueWithoutNotify(tempVoiceValue);
			}
		}

		/// <summary>
		/// Restores the selection saved by OpenFilterPanel, starts a filtered or plain search,
		/// builds the analytics summary, then closes the panel. With instant=true it only closes
		/// the panel and clears pendingRoundTrips; with instant=false it also snapshots the widgets
		/// into the temp, Session and PlayerPrefs stores and sends the summary.
		/// </summary>
		public void ApplyFilters(bool instant) {
			// Runs only when the panel was opened through OpenFilterPanel; clearing the field at
			// the end re-arms it for the next open.
			if (filterObjectToSelectWhenClosed != null) {
				MenuNavRecorder.Instance.ClickNewSelectable(filterObjectToSelectWhenClosed);
				if (MenuUIHandler.Instance != null) {
					MenuUIHandler.Instance.mainMenuUI.SetFirstObjectToSelect(filterObjectToSelectWhenClosed);
				}

				filterObjectToSelectWhenClosed.SetActive(true);
				LobbyMainPanelHandler.Instance.ResetPanel(true);
				filterObjectToSelectWhenClosed = null;
			}
			
			// With any filter active, the generated string goes into
			// NetworkingManager.matchmakingProperties before SearchRoom starts, so the search sees
			// it. The panel stays disabled until the popup is cancelled; cancelling re-enables the
			// panel, removes the listed rooms and stops the search.
			if (WasAnyFilterApplied()) {
				var databaseMgr = LobbyMainPanelHandler.Instance.LobbyDatabaseManager;
				NetworkingManager.matchmakingProperties = GenerateFilterSQLFilter(databaseMgr.GetSelectedRoomType()).ToString();
				LobbyMainPanelHandler.Instance.DisablePanel();
				LobbyMainPanelHandler.Instance.popUpMessageHandler.DisplayCancellablePopUp(
					"Searching with filters...".FastLocalized(), () => {
						LobbyMainPanelHandler.Instance.EnablePanel();
						LobbyMainPanelHandler.Instance.DestroyRooms();
						LobbyMainPanelHandler.Instance.ForceCancelSearching();
					});
				pendingRefresh = true;
				StartCoroutine(LobbyMainPanelHandler.Instance.SearchRoom());
				
				NetworkingManager.refreshConnection = General.DebugPUN;
			}
			else {
				// With no filter active this is a plain refresh, which leaves
				// matchmakingProperties as it was.
				FilterWithRefresh();
			}
			
			bool anyData = false;
			string analyticsString = "";

			// Local helper that builds the analytics text. Values 0 and -1 add nothing. Otherwise
			// it adds a " :: " separator when earlier data exists, then the translated fragment
			// term for index, then the option text at dropdownVal - 1 from the game-mode dropdown.
			// Example: value 3 with index 2 appends the Filter_Fragment_2 translation, ": " and
			// options[2].text.
			void AddFilter(int dropdownVal, int index) {
				if (dropdownVal is 0 or -1) { return; }
				if (anyData) { analyticsString += " :: "; }
				anyData = true;
				analyticsString += LocalizationManager.GetTermTranslation("Filter_Fragment_" + index) + ": ";
				analyticsString += gameModeFilterDropdown.options[dropdownVal - 1].text;
			}
			
			// The sbyte cast wraps values above 127, so a room type of 255 becomes -1 and is
			// skipped like an unset value.
			AddFilter((sbyte)LobbyMainPanelHandler.Instance.LobbyDatabaseManager.GetSelectedRoomType(), 1);
			AddFilter(gameModeFilterDropdown.clickedValue, 2);
			AddFilter(mapFilterDropdown.clickedValue, 3);
			
			// Toggles have no option text, so only their translated fragment is appended, with the
			// same separator rule.
			if (matureFilterToggle.isOn) {
				if (anyData) { analyticsString += " :: "; }
				anyData = true;
				
				analyticsString += LocalizationManager.GetTermTranslation("Filter_Fragment_4");
			}
			if (levelGateFilterToggle.isOn) {
				if (anyData) { analyticsString += " :: "; }
				anyData = true;
					
				analyticsString += LocalizationManager.GetTermTranslation("Filter_Fragment_5");
			}
			
			// The instant path leaves the temp and Session fields untouched. For that reason
			// RefreshFilters, which applies instantly, does not stop OnEnable from refreshing
			// again.
			if (instant) {
				CloseFilterPanelInstant();
				pendingRoundTrips = false;
			}
			else { 
				CloseFilterPanel();
				
				// The new lists copy the dropdown selections, so later clicks in the dropdowns do
				// not change the snapshot; the Session fields then share these same lists.
				tempModeValue = new List<int>(gameModeFilterDropdown.clickedValues);
				tempMatureValue = matureFilterToggle.isOn;
				tempLevelGateValue = levelGateFilterToggle.isOn;
	
				tempMapValue = new List<int>(mapFilterDropdown.clickedValues);
	
				tempLanguageValue = languageFilterDropdown.value;
				tempVoiceValue = voiceChatDropdown.value;

				SessionModeValue = tempModeValue;
				SessionMatureValue = tempMatureValue;
				SessionLevelGateValue = tempLevelGateValue;
				SessionMapValue = tempMapValue;

				// Sent only on the non-instant path; when no fragment was added, the label is "No
				// filters".
				AnalyticsHandler.Instance.AddDesignEvent(AnalyticsHandler.FEATURE_FILTERS_USED, null,
					anyData ? analyticsString : "No filters");
				
				PlayerPrefs.SetInt(filterLanguagePrefsKey, tempLanguageValue);
				PlayerPrefs.SetInt(filterVoiceChatPrefsKey, tempVoiceValue);
				pendingRoundTrips = true;
			}
		}

		/// <summary>
		/// Clears every widget to index 0 or off. DiscardFilters then reapplies a stored session if
		/// one exists, and ApplyFilters(true) searches with the result and closes the panel
		/// instantly.
		/// </summary>
		public void RefreshFilters() {
			gameModeFilterDropdown.SetValue(0);
			matureFilterToggle.SetIsOnWithoutNotify(false);
			levelGateFilterToggle.SetIsOnWithoutNotify(false);
			mapFilterDropdown.SetValue(0);

			languageFilterDropdown.SetValueWithoutNotify(0);
			voiceChatDropdown.SetValueWithoutNotify(0);
			DiscardFilters();
			ApplyFilters(true);
		}

		/// <summary>
		/// Records the current selection so ApplyFilters can restore it, and locks UI navigation
		/// while the panel shows. If the recorder has no last selection, the field stays null and
		/// the panel can be opened again.
		/// </summary>
		public void OpenFilterPanel() {
			if (filterObjectToSelectWhenClosed != null) { return; }

			filterObjectToSelectWhenClosed = MenuNavRecorder.Instance.lastSelectedButton;
			UINavigationReset.Instance.Lock();
			filterAnimator.Play("show");
		}

		/// <summary>
		/// Unlocks navigation before the hide animation. CloseFilterPanelInstant runs the same two
		/// steps and also re-activates the lobby panel parent when a lobby instance exists.
		/// </summary>
		public void CloseFilterPanel() {
			UINavigationReset.Instance.Unlock();
			filterAnimator.Play("hide");
		}

		public void CloseFilterPanelInstant() {
			filterAnimator.Play("hide");
			UINavigationReset.Instance.Unlock();

			if (LobbyMainPanelHandler.Instance != null) { LobbyMainPanelHandler.Instance.panelParent.SetActive(true); }
		}

		/// <summary>
		/// Called when a widget changes: the apply button reads "Apply Filters" when the widgets
		/// differ from the snapshot and "Close" when they match it.
		/// </summary>
		public void OnFilterValueChanged() {
			applyFilterButton.SetUIButtonLabel(WasAnyNewFiltersApplied() ? "Apply Filters" : "Close");
		}

		bool WasAnyNewFiltersApplied() {
			// Compares the lists as sets: the counts must be equal and each list must contain
			// every element of the other, so order does not matter. Example: a snapshot of [2,4]
			// and a selection of [4,2] count as unchanged.
			bool gameModeChanged = tempModeValue == null || tempModeValue.Count != gameModeFilterDropdown.clickedValues.Count ||
				!(tempModeValue.TrueForAll(i => gameModeFilterDropdown.clickedValues.Contains(i)) &&
				  gameModeFilterDropdown.clickedValues.TrueForAll(i => tempModeValue.Contains(i)));
			bool mapChanged = tempMapValue == null || tempMapValue.Count != mapFilterDropdown.clickedValues.Count ||
				!(tempMapValue.TrueForAll(i => mapFilterDropdown.clickedValues.Contains(i)) &&
				  mapFilterDropdown.clickedValues.TrueForAll(i => tempMapValue.Contains(i)));
			
			return gameModeChanged || tempMatureValue != matureFilterToggle.isOn ||
				tempLevelGateValue != levelGateFilterToggle.isOn || mapChanged ||
				tempLanguageValue != languageFilterDropdown.value || tempVoiceValue != voiceChatDropdown.value;
		}
		
		/// <summary>
		/// Uses the single clickedValue of the two multi-select dropdowns, while the language and
		/// voice dropdowns count as a filter at any index other than 0.
		/// </summary>
		bool WasAnyFilterApplied() {
			return gameModeFilterDropdown.clickedValue != 0 || matureFilterToggle.isOn ||
				levelGateFilterToggle.isOn || mapFilterDropdown.clickedValue != 0 ||
				languageFilterDropdown.value != 0 || voiceChatDropdown.value != 0;
		}

		/// <summary>
		/// True only between a non-instant ApplyFilters with all filters cleared and the next
		/// ResetDelayRoomList or instant apply.
		/// </summary>
		public bool ShouldDelayRoomList() {
			return pendingRoundTrips && !WasAnyFilterApplied();
		}

		public void ResetDelayRoomList() {
			pendingRoundTrips = false;
		}

		/// <summary>
		/// True as soon as one cached region key avoids all three substrings and is not in
		/// NetworkingManager.regionExclusionList; an empty cache gives false.
		/// </summary>
		bool AreRegionsAvailable() {
			foreach (var room in DatabaseService.CachedRegions) {
				if (!room.Key.Contains("sa-brazil") && !room.Key.Contains("cip-brazil") &&
					!room.Key.Contains("la-test") && !NetworkingManager.regionExclusionList.Contains(room.Key)) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Creates a UI entry for each room that IsFriendRoomBlocked lets through, fills its texts,
		/// and hides it when the map or mode filter rejects it. It then logs analytics and shows
		/// the list. When AreRegionsAvailable is false, nothing is created and only an error is
		/// logged.
		/// </summary>
		public void InstantiateRooms(IEnumerable<RoomInfo> rooms) {
			if (AreRegionsAvailable()) {
				bool usingFilters = WasAnyFilterApplied();
				string region = "";
				string gameMode = "";
				string device = "";
				string level = "";
				string mature = "";
				// The filter analytics are read from the live widgets, and the game-mode and
				// language labels use each dropdown's value as an option index.
				if (usingFilters) {
					region = PhotonNetwork.CloudRegion;
					gameMode = gameModeFilterDropdown.options[gameModeFilterDropdown.value].text;
					device = languageFilterDropdown.options[languageFilterDropdown.value].text;
					level = levelGateFilterToggle.isOn.ToString();
					mature = matureFilterToggle.isOn.ToString();
					AnalyticsHandler.Instance.AddDesignEvent(AnalyticsHandler.MATCHMAKING_INIT, new Dictionary<string, object> { 
						{ AnalyticsHandler.eventid_region, region },
						{ AnalyticsHandler.eventid_gamemode, gameMode },
						{ AnalyticsHandler.eventid_device, device },
						{ AnalyticsHandler.eventid_levelgate, level },
						{ AnalyticsHandler.eventid_mature, mature }
					});

					// Only filtered searches change enableNetworkTrafficBlocking; unfiltered ones
					// leave it as it was.
					LobbyMainPanelHandler.Instance.enableNetworkTrafficBlocking = false;
				}

				foreach (RoomInfo room in rooms) {
					if (LobbyMainPanelHandler.Instance.IsFriendRoomBlocked(room)) { continue; }

					// A room whose PlayerCount has reached MaxPlayers gets the RoomFull prefab and
					// all others get the Standard one.
					RoomPrefabHandler newRoomHandler = Instantiate(GetRoomUIPrefab(room.PlayerCount >= room.MaxPlayers ? ERoomUIType.RoomFull : ERoomUIType.Standard)
						.roomPrefab, roomsContainer).GetComponent<RoomPrefabHandler>();

					roomHandlers.Add(newRoomHandler);
					newRoomHandler.roomInfoResult = room;

					newRoomHandler.nameText.SetLSBasedOnCount(room.Name);
					// The map property is cast to string, so a value of any other type throws
					// InvalidCastException here.
					newRoomHandler.mapNameText.SetText("Level_" + (string)room.CustomProperties[RoomProperties.Map]);
					// Only the first ValidGameModes entry equal to the room's mode string sets the
					// mode text; with no match, modeText keeps the prefab's text.
					for (int i = 0; i < GameModes.ValidGameModes.Length; i++) {
						if (room.CustomProperties[RoomProperties.Mode].ToString() == GameModes.ValidGameModes[i]) {
							newRoomHandler.modeText.SetLSBasedOnCount("Game Mode_" + GameModes.ValidGameModes[i]);
							break;
						}
					}
					
					newRoomHandler.playerCountText.SetText($"{room.PlayerCount}/{room.MaxPlayers}");
					// The value is the average of all region pings rather than anything about this
					// room, so every entry shows the same number. Modulo 1000 keeps it below 1000:
					// an average of 1250 shows as 250.
					float ping = (float)NetworkingManager.GetRegionPings().Average(i => int.Parse(i.Value.ToString())) % 1000;
					
					// Color.Lerp clamps its factor, so 0 ms is pure green, 250 ms is halfway
					// (factor 0.5) and 500 ms or more is pure red.
					float redScale = ping / 500;
					Color.RGBToHSV(Color.Lerp(Color.green, Color.red, redScale), out float h, out float s, out float v);
					
					newRoomHandler.pingText.text = $"<color=#{((Color)Color.HSVToRGB(h, s, v)).ToHexRGBA()}>{ping}ms";
					// RoomEntryList is split on NetworkingManager.RoomEntrySplitter into the entry
					// list that is kept on the handler and reported in analytics.
					newRoomHandler.roomEntryList = room.CustomProperties[RoomProperties.RoomEntryList].ToString()
						.Split(NetworkingManager.RoomEntrySplitter).ToList();
					newRoomHandler.JoinButton.SetUIButtonLabel("Join".L(), true);
					
					string newLocalHostID = null;
					// The host id is optional. When present it is stripped of CRLF and tab
					// characters and trimmed; when absent it stays null in the analytics message.
					if (room.CustomProperties.TryGetValue(RoomProperties.LocalHostId, out object localHostID)) {
						newLocalHostID = ((string) localHostID)?.Replace("\r\n", "")
							.Replace("\t", "").Trim();
					}
					
					if (usingFilters) {
						var roomId = newRoomHandler.roomInfoResult.Name;
						var roomRegion = $"{newRoomHandler.roomInfoResult.CustomProperties[RoomProperties.Region]} / {NetworkingManager.GetClosestRegion()}";
						var hostMsg = $"Host ID: {newLocalHostID} :: {newRoomHandler.roomInfoResult.CustomProperties[RoomProperties.Host]}";
						// With no entries the text reads "Joinees: NONE"; otherwise a newline
						// follows and each entry is appended on its own line.
						var joineeIds = $"Joinees:{(newRoomHandler.roomEntryList.Any() ? "\n" : " NONE")}";
						
						foreach (var entry in newRoomHandler.roomEntryList) {
							joineeIds += $"{entry}\n";
						}
						
						AnalyticsHandler.Instance.AddDesignEvent(AnalyticsHandler.MATCHMAKING_ROOM, new Dictionary<string, object> { 
							{ AnalyticsHandler.eventid_roomId, roomId },
							{ AnalyticsHandler.eventid_roomregion, roomRegion },
							{ AnalyticsHandler.eventid_hostid, hostMsg },
							{ AnalyticsHandler.eventid_joineeids, joineeIds }
						 });
					}

					// Load and assign image
					StartCoroutine(newRoomHandler.SetImage());

					// Hides object from room search if it doesn't have the map included in the filter
					if (mapFilterDropdown.clickedValue is not (-1 or 0) && (string)room.CustomProperties[RoomProperties.Map] != mapFilterDropdown.options[mapFilterDropdown.clickedValue].text) {
						// The hidden entry stays in roomHandlers, so it still takes part in
						// sorting and in the analytics count below.
						newRoomHandler.gameObject.SetActive(false);
					}

					// Same as above, for the game mode filter
					string categorizedGameMode = null;
					// A mode property of any type other than string throws at the cast. Every
					// gameModesSO entry is checked without a break, so when several match, the
					// last match's name wins; when none matches, categorizedGameMode stays null
					// and equals no non-null option text.
					string testGm = (string)room.CustomProperties[RoomProperties.Mode];
					var gameModesSO = LocalizationHandler.Instance.gameModes;
					for (int i = 0; i < gameModesSO.Length; i++) {
						if (gameModesSO[i].defaultVal.Equals(testGm) || testGm.Equals(Long2Short.ConvertGamemode(gameModesSO[i].defaultVal), StringComparison.InvariantCultureIgnoreCase)) {
							categorizedGameMode = gameModesSO[i].name;
						}
					}
					
					// Mode filtering applies only when something is clicked and option 1 is not
					// among the clicked values. The room stays visible when the text of any
					// clicked option equals its category name.
					if (gameModeFilterDropdown.clickedValues.Count > 0 && !gameModeFilterDropdown.clickedValues.Contains(1)) {
						bool contains = false;
						foreach (int i in gameModeFilterDropdown.clickedValues) {
							contains = gameModeFilterDropdown.options[i].text == categorizedGameMode;
							if (contains) { break; }
						}

						if (!contains) { newRoomHandler.gameObject.SetActive(false); }
					}
				}

				// roomHandlers.Count includes hidden entries, so "nothing found" means no room was
				// created at all, not that none is visible.
				if (usingFilters && roomHandlers.Count == 0) {
					AnalyticsHandler.Instance.AddDesignEvent(AnalyticsHandler.MATCHMAKING_USER_RESP, new Dictionary<string, object> { 
						{ AnalyticsHandler.eventid_enter_filters, AnalyticsHandler.filter_nothing_found }
					});
				}
				else {
					AnalyticsHandler.Instance.AddDesignEvent(AnalyticsHandler.MATCHMAKING_USER_RESP, new Dictionary<string, object> { 
						{ AnalyticsHandler.eventid_enter_filters, AnalyticsHandler.filter_found_result }
					});
				}

				// Shows the container and disables the create-room button; refreshButton is false
				// here, so the refresh and play buttons are left alone.
				SwitchTabs(true, false);
			}
			else {
				Debug.LogError("No regions are available?");
			}
		}

		public void ResetScrollCurrentIndex() {
			currentIndex = 0;
		}

		/// <summary>
		/// scrollView chooses between showing the room list and restoring the create-room button.
		/// refreshButton also shows the refresh button and makes play visible exactly when on
		/// mobile dimensions or when no rooms are listed; e.g. a desktop layout with 3 rooms hides
		/// it.
		/// </summary>
		void SwitchTabs(bool scrollView, bool refreshButton) {
			if (scrollView) {
				LobbyMainPanelHandler.Instance.createRoomButton.SetUIButtonState(false);
				roomsContainer.gameObject.SetActive(true);

				if (refreshButton) {
					refreshRoomsButton.gameObject.SetActive(true);
					playButton.gameObject.SetActive(!(!MenuUIHandler.Instance.OnMobileDimensions() && roomHandlers.Count > 0));
				}
			}
			else {
				LobbyMainPanelHandler.Instance.createRoomButton.SetUIButtonState(true);
				roomsContainer.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Resets the refresh and play buttons, clears the panel-open flag, destroys each entry's
		/// GameObject and empties the list. Unity's Destroy takes effect at the end of the frame,
		/// so the objects linger until then. On the room-list tab, navigation is handed to the
		/// create-room button through LateNav.
		/// </summary>
		public void DestroyRooms() {
			refreshRoomsButton.SetUIButtonState(true);
			playButton.SetUIButtonState(false);
			playButton.clickedOnce = false;
			playButton.Unhighlight();
			playButton.animator.Play("Normal");
			filterObjectToSelectWhenClosed = null;

			foreach (RoomPrefabHandler prefab in roomHandlers) {
				Destroy(prefab.gameObject);
			}

			if (LobbyMainPanelHandler.Instance.IsOnTab(ELobbyTab.RoomList)) {
				MenuNavRecorder.Instance.LateNav(LobbyMainPanelHandler.Instance.createRoomButton.gameObject);
			}

			roomHandlers.Clear();
		}

		/// <summary>
		/// type is cast to Sort, so callers pass one column value (1, 2, 4, 8 or 64). The direction
		/// flips on the previous state: after any descending sort the new one is ascending,
		/// otherwise it is descending. Example: a first click on Players gives Descending|Players,
		/// and clicking Map next gives Ascending|Map. Any other value clears all arrows and
		/// re-sorts with the unchanged state.
		/// </summary>
		public void ChangeSortingType(int type) {
			nameImage.sprite = emptySprite;
			playersImage.sprite = emptySprite;
			mapImage.sprite = emptySprite;
			pingImage.sprite = emptySprite;
			gamemodeImage.sprite = emptySprite;

			bool wasDescending = currentSortingType.HasFlag(Sort.Descending);

			switch ((Sort)type) {
				case Sort.Name:
					nameImage.sprite = wasDescending ? ascendingArrowSprite : descendingArrowSprite;
					currentSortingType = wasDescending ? Sort.Ascending | Sort.Name : Sort.Descending | Sort.Name;

					break;
				case Sort.Players:
					playersImage.sprite = wasDescending ? ascendingArrowSprite : descendingArrowSprite;

					currentSortingType = wasDescending
						? Sort.Ascending | Sort.Players
						: Sort.Descending | Sort.Players;

					break;
				case Sort.Map:
					mapImage.sprite = wasDescending ? ascendingArrowSprite : descendingArrowSprite;
					currentSortingType = wasDescending ? Sort.Ascending | Sort.Map : Sort.Descending | Sort.Map;

					break;
				case Sort.Ping:
					pingImage.sprite = wasDescending ? ascendingArrowSprite : descendingArrowSprite;
					currentSortingType = wasDescending ? Sort.Ascending | Sort.Ping : Sort.Descending | Sort.Ping;

					break;
				case Sort.Gamemode:
					gamemodeImage.sprite = wasDescending ? ascendingArrowSprite : descendingArrowSprite;
					currentSortingType = wasDescending
						? Sort.Ascending | Sort.Gamemode
						: Sort.Descending | Sort.Gamemode;

					break;
			}

			SortRooms();
		}

		/// <summary>
		/// Builds a sorted copy only for the column flags that are set, then the switch picks the
		/// copy for the exact combined value; None matches no case and returns with the order
		/// untouched. The chosen list replaces roomHandlers, and setting each entry's sibling index
		/// to its position reorders the UI.
		/// </summary>
		void SortRooms() {
			List<RoomPrefabHandler> nameSortedRoomsList = null, playersSortedRoomsList = null,
				mapSortedRoomsList = null, pingSortedRoomsList = null, gamemodeSortedRoomsList = null;
			bool ascending = currentSortingType.HasFlag(Sort.Ascending);

			if (currentSortingType.HasFlag(Sort.Name)) {
				nameSortedRoomsList = ascending
					? roomHandlers.OrderBy(r => r.nameText.text).ToList()
					: roomHandlers.OrderByDescending(r => r.nameText.text).ToList();
			}

			if (currentSortingType.HasFlag(Sort.Players)) {
				playersSortedRoomsList = ascending
					? roomHandlers.OrderBy(r => r.roomInfoResult.PlayerCount).ToList()
					: roomHandlers.OrderByDescending(r => r.roomInfoResult.PlayerCount).ToList();
			}

			if (currentSortingType.HasFlag(Sort.Map)) {
				mapSortedRoomsList = ascending
					? roomHandlers.OrderBy(r =>
							double.TryParse(r.mapNameText.text, out _) ? r.mapNameText.text.PadLeft(r.mapNameText.text.Length - 1, '0') : r.mapNameText.text).ToList()
					: roomHandlers.OrderByDescending(r =>
							double.TryParse(r.mapNameText.text, out _) ? r.mapNameText.text.PadLeft(r.mapNameText.text.Length - 1, '0') : r.mapNameText.text).ToList();
			}

			// Ping entries sort by their full text, color tag included, as strings rather than
			// numbers.
			if (currentSortingType.HasFlag(Sort.Ping)) {
				pingSortedRoomsList = ascending
					? roomHandlers.OrderBy(r => r.pingText.text).ToList()
					: roomHandlers.OrderByDescending(r => r.pingText.text).ToList();
			}

			if (currentSortingType.HasFlag(Sort.Gamemode)) {
				gamemodeSortedRoomsList = ascending
					? roomHandlers.OrderBy(r => r.modeText.text).ToList()
					: roomHandlers.OrderByDescending(r => r.modeText.text).ToList();
			}

			List<RoomPrefabHandler> finalHandler = null;

			switch (currentSortingType) {
				case Sort.Name | Sort.Descending:
				case Sort.Name | Sort.Ascending:
					finalHandler = nameSortedRoomsList;

					break;
				case Sort.Players | Sort.Descending:
				case Sort.Players | Sort.Ascending:
					finalHandler = playersSortedRoomsList;

					break;
				case Sort.Map | Sort.Descending:
				case Sort.Map | Sort.Ascending:
					finalHandler = mapSortedRoomsList;

					break;
				case Sort.Ping | Sort.Descending:
				case Sort.Ping | Sort.Ascending:
					finalHandler = pingSortedRoomsList;

					break;

				case Sort.Gamemode | Sort.Descending:
				case Sort.Gamemode | Sort.Ascending:
					finalHandler = gamemodeSortedRoomsList;

					break;
			}

			if (finalHandler == null) { return; }

			roomHandlers = finalHandler;

			for (int i = 0; i < roomHandlers.Count; i++) {
				roomHandlers[i].transform.SetSiblingIndex(i);
			}
		}

		/// <summary>
		/// Plain refresh: runs SearchRoom as a coroutine and marks pendingRefresh so that Filter
		/// shows the refreshing label.
		/// </summary>
		public void FilterWithRefresh() {
			StartCoroutine(LobbyMainPanelHandler.Instance.SearchRoom());
			pendingRefresh = true;
		}

		/// <summary>
		/// While a refresh is pending, the refresh button shows the localized "Refreshing" label
		/// and is disabled. lastActionSuccess is cleared on every call, so until it is set again
		/// Update starts a search on RTrigger and ignores A; the region is then refreshed.
		/// </summary>
		public void Filter() {
			if (pendingRefresh) {
				refreshRoomsButton.SetUIButtonLabel("Refreshing".L());
				refreshRoomsButton.SetUIButtonState(false);
			}

			refreshRoomsButton.lastActionSuccess = false;
			NetworkingManager.RefreshRegion();
		}
		
		/// <summary>
		/// Returns quoted FormatFilter lines separated by newlines, followed by refreshProperties.
		/// It also builds one combined SQL-style string, newFilter, which feeds the first line and
		/// a local SqlSearchCurrentRoom check. The prefix chosen below (c, k, m or u, or the
		/// group's stored value) is prepended to RoomProperties.RoomIsFacade and names the column
		/// that most clauses test.
		/// </summary>
		public string GenerateFilterSQLFilter(byte roomType = 255) {
			// Group and private filtering need an existing lobby instance plus the matching group
			// state and room type; otherwise the device-based prefix below is used.
			var isGroupRoomFilter = LobbyMainPanelHandler.Instance != null
									&& LobbyMainPanelHandler.Instance.LocalGroup.IsInAGroup()
									&& roomType == RoomPropertyIndex.FIND_GROUP_ROOM;
			var isPrivateRoomFilter = LobbyMainPanelHandler.Instance != null
			                          && LobbyMainPanelHandler.Instance.LocalGroup.IsInGroupVcConnecting()
			                          && roomType == RoomPropertyIndex.FIND_PRIVATE_ROOM;

			var newRoomFilter = "";
			var region = PhotonNetwork.CloudRegion;
			// Only group rooms read the region from the group's data, clamped to at least 0 before
			// conversion; every other type keeps PhotonNetwork.CloudRegion.
			switch (roomType) {
				case RoomPropertyIndex.FIND_GROUP_ROOM:
					var localGroup = LobbyMainPanelHandler.Instance.LocalGroup.GetLocalGroupData();
					region = EnumTypes.SerializedValueToString(Mathf.Max(localGroup.SelectedServerRegion, 0));
					break;
			}
			
			// Group and private rooms take the whole prefix string from the group's last
			// matchmaking filter. Otherwise the first true test wins, in this order: gamepad
			// matchmaking, keyboard, mobile hardware, then the 'u' default.
			if (isGroupRoomFilter) {
				newRoomFilter = EnumTypes.SerializedValueToString(LobbyMainPanelHandler.Instance.LocalGroup.GetGroupLastFilterUsed().Matchmaking);
			}
			else if (isPrivateRoomFilter) {
				newRoomFilter = EnumTypes.SerializedValueToString(LobbyMainPanelHandler.Instance.LocalGroup.GetGroupLastFilterUsed().Matchmaking);
			}
			else if (gamepadNavHelper.useGamepadFindGameMatchmaking) {
				newRoomFilter = $"c{RoomProperties.RoomIsFacade}";
			}
			else if (SettingsRefs.LocalUserIsHoldingKeyboard) {
				newRoomFilter = $"k{RoomProperties.RoomIsFacade}";
			}
			else if (NewSettingsHandler.userHardwareType == NewSettingsHandler.Hardware.Mobile) {
				newRoomFilter = $"m{RoomProperties.RoomIsFacade}";
			}
			else {
				newRoomFilter = $"u{RoomProperties.RoomIsFacade}";
			}

			// Every filter starts with these three equality clauses joined by AND, with roomType
			// written as its number, e.g. 3.
			StringBuilder newFilter = new StringBuilder($"{newRoomFilter} = 0");
			newFilter.Append($" AND {RoomProperties.PendingConnectionToRoom} = 0");
			newFilter.Append($" AND {RoomProperties.RoomType} = {roomType}");

			// The level-gate clause is added when the toggle is on and either
			// UnlockablesHandler.UnlockedLevels is false or the prefix is 'u'. Mature rooms are
			// excluded unless the toggle exists and is on.
			if (levelGateFilterToggle != null && levelGateFilterToggle.isOn && (!UnlockablesHandler.UnlockedLevels || newRoomFilter.StartsWith("u"))) {
				newFilter.Append($" AND {RoomProperties.RoomIsLevelGate} = 0");
			}

			if (matureFilterToggle == null || !matureFilterToggle.isOn) {
				newFilter.Append($" AND {RoomProperties.RoomIsMature} = 0");
			}

			// isFacadeFilter is true for group or private rooms, or when the prefix's first
			// character equals RoomIsFacade's first character. gamemode stays -1 unless
			// clickedValue is strictly between 0 and GameModeFieldRefIds.Count; e.g. with five
			// ids, 2 reads GameModeFieldRefIds[2] and 5 leaves -1.
			var isFacadeFilter = isGroupRoomFilter || isPrivateRoomFilter || newRoomFilter[0] == RoomProperties.RoomIsFacade[0];
			var gamemode = -1;
			if (gameModeFilterDropdown != null && gameModeFilterDropdown.clickedValue > 0
			    && gameModeFilterDropdown.clickedValue < GameModeFieldRefIds.Count) {
				gamemode = GameModeFieldRefIds[gameModeFilterDropdown.clickedValue];
			}

			// Note: Group Match has no filters, as it will look for the Group Host's filters
			if (isFacadeFilter && (isPrivateRoomFilter
				// Coop Clone Hunt
			    || newRoomFilter[0] == 'c'
			    // Android APK
			    || (newRoomFilter[0] == 'm' && Application.isEditor))) {
				// Array.IndexOf returns -1 when a mode is missing from ValidGameModes, which turns
				// the clause into ">= -1". The threshold moves to ThreeCTF's index once
				// CurrentSqlVer reaches Sql_v_24.
				var lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ThreeCTF);
				}
				
				// Escort onwards
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {lastValidGamemode}");
			}
			else if (!isFacadeFilter || gameModeFilterDropdown == null || gameModeFilterDropdown.clickedValue == 0) {
				// Everything
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					// Reached for a non-facade filter or when no game mode is clicked: a room
					// matches when its mode equals CoopCloneHunt's enum value or its index is at
					// least firstMode.
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}
				
				// Everything new + Coop Clone Hunt
				newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}");
				newFilter.Append($" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode})");
			}
			else if (gamemode is -1 or -2) {
				// Everything
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					// Reached for gamemode -1 (clickedValue out of range) or an id of -1 or -2
					// read from GameModeFieldRefIds: CoopCloneHunt is excluded and indices from
					// firstMode up are kept.
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}
				
				// Filter out Coop Clone Hunt and All games
				newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} <> {(int) BuildCustomProperties.GameMode.CoopCloneHunt}");
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode})");
			}
			else if (gameModeFilterDropdown.clickedValue == 1) {
				// Everything
				var lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					// clickedValue 1 matches CoopCloneHunt or the closed index range
					// firstMode..lastMode, which from Sql_v_24 on runs from ChainLightning's index
					// to PumpkinPursuit's.
					lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.PumpkinPursuit);
				}

				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}
				
				// Coop Clone Hunt to Baiting
				// But remove the stuff from Chain Lightning onwards
				newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}");
				newFilter.Append($" OR ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} <= {lastMode}");
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode}))");
			}
			else {
				// Coop Clone Hunt to (All games until the single flag CTFs)
				newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int) BuildCustomProperties.GameMode.CoopCloneHunt}");
				// Any other click matches CoopCloneHunt or exactly the mode id taken from
				// GameModeFieldRefIds.
				newFilter.Append($" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {gamemode})");
			}
	
			if (mapFilterDropdown != null && mapFilterDropdown.clickedValue > 0) {
				// The map name is quoted as an SQL string literal with its single quotes doubled,
				// so Bob's becomes 'Bob''s'. The language and voice-chat clauses compare the
				// dropdown index directly.
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotMapNameKey} = '{mapFilterDropdown.options[mapFilterDropdown.clickedValue].text.Replace("'", "''")}'");
			}

			if (languageFilterDropdown != null && languageFilterDropdown.value > 0) {
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotHostDeviceKey} = {languageFilterDropdown.value}");
			}

			if (voiceChatDropdown != null && voiceChatDropdown.value > 0) {
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotVoiceChatSettingKey} = {voiceChatDropdown.value}");
			}
	
			// Before Sql_v_9 the first token is "1", the prefix's second character and
			// "RoomFacadeDebug"; from Sql_v_9 on it is the prefix itself. The appended boolean
			// tokens print as True or False.
			var refreshProperties = new StringBuilder(NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_9 ? $"{newRoomFilter}" : $"1{newRoomFilter[1]}RoomFacadeDebug");
			refreshProperties.Append($" 'RoomType={roomType}'");
			refreshProperties.Append($" 'RoomIsLevelGate<>{levelGateFilterToggle.isOn}'");
			refreshProperties.Append($" 'RoomIsMature<>{matureFilterToggle.isOn}'");
			
			// Checks the combined filter through DebugNetworkingManager. When nothing matches, it
			// logs the filter and repeats the search with only the facade, room-type and
			// pending-connection clauses.
			var foundMatch = DebugNetworkingManager.SqlSearchCurrentRoom(newFilter.ToString(), roomType);
			if (!foundMatch) {
				Debug.LogError($"Search for '{newFilter}' not found.");
				DebugNetworkingManager.SqlSearchCurrentRoom($"{RoomProperties.RoomIsFacade} = 0 AND {RoomProperties.RoomType} = {roomType} AND {RoomProperties.PendingConnectionToRoom} = 0");
			}

			// Each line built from here on is one quoted FormatFilter result ending in a newline:
			// the region line carries the full newFilter, and the others each carry a single
			// condition under the prefix.
			var filter = $"'{NetworkingManager.FormatFilter(region, newFilter.ToString(), roomType)}'\n";
			
			filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, "c.RoomFacadeDebug >= 0", roomType)}'\n";
			if (levelGateFilterToggle != null && levelGateFilterToggle.isOn && (!UnlockablesHandler.UnlockedLevels || newRoomFilter.StartsWith("u"))) {
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, $"{RoomProperties.RoomIsLevelGate} = 0", roomType)}'\n";
			}

			if (matureFilterToggle == null || !matureFilterToggle.isOn) {
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, $"{RoomProperties.RoomIsMature} = 0", roomType)}'\n";
			}
			
			// Informs us that the room is not "detached" from this source
			filter += $"'{NetworkingManager.FormatFilter(PhotonNetwork.CloudRegion, @$"1{newRoomFilter[1..]}RoomFacadeDebug = 0")}'\n";
			
			// Written based on the search and not the match
			if (isFacadeFilter && (isPrivateRoomFilter
			   // Coop Clone Hunt
			   || newRoomFilter[0] == 'c'
			   // Android APK
			   || (newRoomFilter[0] == 'm' && Application.isEditor))) {
				// Chooses its branch with the same tests as the newFilter chain above but writes
				// its own thresholds: from Sql_v_24 on, this first branch starts at
				// PumpkinPursuit's index, and the -1/-2 branch states only the lower bound.
				var lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModes.PumpkinPursuit);
				}
				
				// Escort onwards
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, $"{RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {lastValidGamemode}")}'\n";
			}
			else if (!isFacadeFilter || gameModeFilterDropdown == null || gameModeFilterDropdown.clickedValue == 0) {
				// Everything including the new modes
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}

				// (CC and UACo)
				var modeFilter = $"({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}"
					+ $" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode})";
				// Each mode clause is wrapped in its own quoted line under the prefix, with no
				// roomType argument.
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, modeFilter)}'\n";
			}
			else if (gamemode is -1 or -2) {
				// Everything
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}

				// (ESC - UA); this means games begin from UACo all the way to numerically
				// higher mode values
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, $"{RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode}")}'\n";
			}
			else if (gameModeFilterDropdown.clickedValue == 1) {
				// Everything
				var lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.PumpkinPursuit);
				}
				
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				// Everything including the new modes
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}

				// (CC and Normal online)
				// This means games from CC until baiting
				var modeFilter = $"({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}"
					+ $" OR ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} <= {lastMode}"
					+ $" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode}))";
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, modeFilter)}'\n";
			}
			else {
				// (CC and SoloCGBR)
				// This means games from CC until the single flag CTFs
				var modeFilter = $"({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}"
					+ $" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {gamemode})";
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter, modeFilter)}'\n";
			}
			
			if (mapFilterDropdown != null && mapFilterDropdown.clickedValue > 0) {
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter,$"{RoomProperties.RoomIsFacade}{RoomProperties.DotMapNameKey} = '{mapFilterDropdown.options[mapFilterDropdown.clickedValue].text.Replace("'", "''")}'")}'\n";
			}

			if (languageFilterDropdown != null && languageFilterDropdown.value > 0) {
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter,$"{RoomProperties.RoomIsFacade}{RoomProperties.DotHostDeviceKey} = {languageFilterDropdown.value}")}'\n";
			}

			if (voiceChatDropdown != null && voiceChatDropdown.value > 0) {
				// This line writes LobbyMainPanelHandler.GetInputKey of the dropdown index,
				// whereas newFilter writes the index itself.
				filter += $"'{NetworkingManager.FormatFilter(newRoomFilter,$"{RoomProperties.RoomIsFacade}{RoomProperties.DotVoiceChatSettingKey} = {LobbyMainPanelHandler.Instance.GetInputKey(voiceChatDropdown.value)}")}'\n";
			}

			// The LevelEditorPlus extras string goes only into the debug log; the returned value
			// is the filter lines followed by refreshProperties.
			var extraProperties = LevelEditorPlusRoomProperties.ConstructStringForFiltering(newRoomFilter);
			var extras = extraProperties == "" ? "" : $"{extraProperties}'\n";

			Debug.Log("Generated new filter:\n" + filter + extras);
			
			return $"{filter}{refreshProperties}";
		}
		
		/// <summary>
		/// Converts the game-mode dropdown state into a mode id: 0 when nothing is clicked,
		/// GameModeFieldRefIds[clickedValue] when in range, and -1 otherwise, negative values
		/// included. Example: with five ids, clickedValue 2 gives GameModeFieldRefIds[2] and
		/// clickedValue 9 gives -1.
		/// </summary>
		public string GenerateUnfilteredSQLFilter(byte roomType = 255) {
			var clickedValue = gameModeFilterDropdown.clickedValue;
			var gamemode = clickedValue == 0 ? 0
				: clickedValue > 0 && clickedValue < GameModeFieldRefIds.Count ? GameModeFieldRefIds[clickedValue] : -1;
			return GenerateUnfilteredSQLFilter(gamemode, roomType);
		}
		
		/// <summary>
		/// Builds a reduced filter with no level-gate, map, language or voice clauses; gamemode 0
		/// means all modes and 1 selects the range case. It reads LobbyMainPanelHandler.Instance
		/// directly, so a lobby instance must exist.
		/// </summary>
		public string GenerateUnfilteredSQLFilter(int gamemode, byte roomType = 255) {
			var isGroupRoomFilter = LobbyMainPanelHandler.Instance.LocalGroup.IsInAGroup()
									&& roomType == RoomPropertyIndex.FIND_GROUP_ROOM;
			var isPrivateRoomFilter = LobbyMainPanelHandler.Instance.LocalGroup.IsInGroupVcConnecting()
			                          && roomType == RoomPropertyIndex.FIND_PRIVATE_ROOM;
			
			var newRoomFilter = "";
			var region = PhotonNetwork.CloudRegion;
			// Private rooms here take their region from the group's last matchmaking value, and
			// group rooms clamp the group's server region to at least 0.
			switch (roomType) {
				case RoomPropertyIndex.FIND_GROUP_ROOM:
					var localGroup = LobbyMainPanelHandler.Instance.LocalGroup.GetLocalGroupData();
					region = EnumTypes.SerializedValueToString(Mathf.Max(localGroup.SelectedServerRegion, 0));
					break;
				case RoomPropertyIndex.FIND_PRIVATE_ROOM:
					region = EnumTypes.SerializedValueToString(LobbyMainPanelHandler.Instance.LocalGroup.GetGroupLastFilterUsed().Matchmaking);
					break;
			}
			
			if (isGroupRoomFilter) {
				newRoomFilter = EnumTypes.SerializedValueToString(LobbyMainPanelHandler.Instance.LocalGroup.GetGroupLastFilterUsed().Matchmaking);
			}
			else if (isPrivateRoomFilter) {
				newRoomFilter = EnumTypes.SerializedValueToString(LobbyMainPanelHandler.Instance.LocalGroup.GetGroupLastFilterUsed().Matchmaking);
			}
			else if (NetworkingManager.IsMobileMatchmaking()) {
				newRoomFilter = $"m{RoomProperties.RoomIsFacade}";
			}
			else if (gamepadNavHelper.useGamepadFindGameMatchmaking) {
				newRoomFilter = $"c{RoomProperties.RoomIsFacade}";
			}
			else if (SettingsRefs.LocalUserIsHoldingKeyboard) {
				newRoomFilter = $"k{RoomProperties.RoomIsFacade}";
			}
			else if (NewSettingsHandler.userHardwareType == NewSettingsHandler.Hardware.Mobile) {
				newRoomFilter = $"m{RoomProperties.RoomIsFacade}";
			}
			else {
				newRoomFilter = $"u{RoomProperties.RoomIsFacade}";
			}
			
			StringBuilder newFilter = new StringBuilder($"{newRoomFilter} = 0");
			newFilter.Append($" AND {RoomProperties.PendingConnectionToRoom} = 0");
			newFilter.Append($" AND {RoomProperties.RoomType} = {roomType}");

			// The mature clause is skipped for the 'm' prefix and when the toggle is missing;
			// otherwise it is added while the toggle is off.
			if (!newRoomFilter.Equals($"m{RoomProperties.RoomIsFacade}") && matureFilterToggle != null && !matureFilterToggle.isOn) {
				newFilter.Append($" AND {RoomProperties.RoomIsMature} = 0");
			}
			
			// Written based on the search and not the match
			var isFacadeFilter = isGroupRoomFilter || isPrivateRoomFilter || newRoomFilter[0] == RoomProperties.RoomIsFacade[0];
			if (isFacadeFilter && (isPrivateRoomFilter
			    // Coop Clone Hunt
			    || newRoomFilter[0] == 'c'
			    || (newRoomFilter[0] == 'm' && Application.isEditor))) {
				var lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					lastValidGamemode = Array.IndexOf(GameModes.ValidGameModes, GameModes.PumpkinPursuit);
				}
				
				// Escort onwards
				newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {lastValidGamemode}");
			}
			else if (!isFacadeFilter || gamemode == 0) {
				// Everything including the new modes
				var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
				if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
					firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
				}

				newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}")
						.Append($" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode})");
			}
			else {
				// Branches on the gamemode value itself: -1 or -2 excludes CoopCloneHunt and keeps
				// indices from firstMode up, 1 keeps CoopCloneHunt or the range
				// firstMode..lastMode, and any other value keeps CoopCloneHunt or exactly that
				// mode.
				if (gamemode is -1 or -2) {
					// Everything
					var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
					if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
						firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
					}

					// Everything -- Filter out Coop Clone Hunt
					newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} <> {(int)BuildCustomProperties.GameMode.CoopCloneHunt}");
					newFilter.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode}");
				}
				else {
					if (gamemode == 1) {
						// Everything
						var lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
						if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
							lastMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.PumpkinPursuit);
						}

						// Everything
						var firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModesFields.casual_escort);
						if (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_24) {
							firstMode = Array.IndexOf(GameModes.ValidGameModes, GameModes.ChainLightning);
						}

						// Coop Clone Hunt up to Baiting
						// But remove the stuff from Chain Lightning onwards
						newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}")
								.Append($" OR ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} <= {lastMode}")
								.Append($" AND {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} >= {firstMode}))");
					}
					else {
						newFilter.Append($" AND ({RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {(int)BuildCustomProperties.GameMode.CoopCloneHunt}")
								.Append($" OR {RoomProperties.RoomIsFacade}{RoomProperties.DotModeKey} = {gamemode})");
					}
				}
			}

			// Returns three quoted lines: the region line with the full filter, then two prefix
			// checks. From Sql_v_9 on, these test the prefix column >= 0 and "1" plus the prefix
			// without its first letter = 0; before that, both use the "RoomFacadeDebug" name.
			// [1..] drops only the first character, so prefix 'k' followed by the facade name
			// yields "1" followed by the facade name.
			return $"'{NetworkingManager.FormatFilter(region, newFilter.ToString(), roomType)}'\n"
					+ (NetworkingManager.CurrentSqlVer >= NetworkingManager.Sql_v_9 ? $"'{NetworkingManager.FormatFilter(newRoomFilter, $"{newRoomFilter} >= 0", roomType)}'\n"
									+ $"'{NetworkingManager.FormatFilter(newRoomFilter, $"1{newRoomFilter[1..]} = 0", roomType)}'\n"
									: $"'{NetworkingManager.FormatFilter(newRoomFilter, $"1{newRoomFilter[1..]}RoomFacadeDebug >= 0", roomType)}'\n"
									+ $"'{NetworkingManager.FormatFilter(newRoomFilter, $"1{newRoomFilter[1..]}RoomFacadeDebug = 0", roomType)}'\n");    
		}

		/// <summary>
		/// Linear search for the first prefab with the requested type. With no match it returns
		/// roomPrefabs[0], which throws IndexOutOfRangeException when the array is empty.
		/// </summary>
		private RoomUIPrefab GetRoomUIPrefab(ERoomUIType roomUIType) {
			foreach(RoomUIPrefab uiPrefab in roomPrefabs) {
				if(uiPrefab.roomUIType == roomUIType) {
					return uiPrefab;
				}
			}
			return roomPrefabs[0];
		}
	}
}
