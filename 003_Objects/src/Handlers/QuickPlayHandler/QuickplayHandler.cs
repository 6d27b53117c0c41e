/*
 * Runs a quick-play search over Photon: SearchForRooms stores the options and SQL filter and asks
 * the typed lobby for matching rooms, which arrive in OnRoomListUpdate. A fitting room is picked
 * by filters and priority and then joined. If none fits, the client moves to the next region and
 * OnConnectedToMaster asks again, up to the region cap. A stored room name blocks further
 * listings, and leaving that room adds a hit to its QuickPlayExclusion, which keeps rooms left too
 * often out of searches for an hour.
 */
using ExitGames.Client.Photon;
using PlayFab;
using Handlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Firebase.Auth;
using GameAnalyticsSDK;
using TMPro;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Photon.Voice.Unity;
using UnityEngine.Networking;
using Random = System.Random;
using Handlers.CommonHandlers.UIHandlers;
using PhotonNetController = Objects.UI.PhotonNetController;
using RoomInfo = Photon.Realtime.RoomInfo;

namespace Handlers.QuickPlayHandler
{
    /// <summary>
    /// Counts how often one room was left; the room is excluded while the count is at the cap and
    /// less than an hour has passed since the latest leave.
    /// </summary>
    public class QuickPlayExclusion
    {
        private const int ExclusionTimeInMilliseconds = 3600000; //1 HOUR
        private const int CST_MAX_EXCLUSIONS_DEFAULT = 2;

        private int _excludedAt;
        private byte _hits;

        private int TimeSinceLastExclusion => Environment.TickCount - _excludedAt;
        private bool HasExclusionTimeElapsed => TimeSinceLastExclusion >= ExclusionTimeInMilliseconds;
        /// <summary>
        /// With the default cap of 2, the first leave gives 1 hit and no exclusion; a second leave
        /// 10 minutes later gives 2 hits, and the room stays excluded until an hour after that
        /// leave.
        /// </summary>
        public bool IsExcluded => _hits >= GetMaxHits() && !HasExclusionTimeElapsed;

        /// <summary>The room was left once more; an hour after the last leave, one leave is forgotten.</summary>
        public void Increment()
        {
            // Example: with 2 hits and the last leave 90 minutes ago, the count drops to 1, then
            // this leave raises it back to 2, so the room is excluded again.
            if (_hits > 0 && HasExclusionTimeElapsed) Decrement();
            _hits++;
            _excludedAt = Environment.TickCount;
        }

        /// <summary>
        /// Read on every check, so a changed MaxExclusionHits applies at once; a missing manager,
        /// version or options, or a value of 0 or less, gives 2.
        /// </summary>
        private int GetMaxHits()
        {
            var options = Managers.MainManager.HasInstance ? Managers.MainManager.I.Version?.QuickPlayOptions : null;
            return options != null && options.MaxExclusionHits > 0 ? options.MaxExclusionHits : CST_MAX_EXCLUSIONS_DEFAULT;
        }

        private void Decrement()
        {
            if (_hits > 0) _hits--;
        }
    }

    public class QuickPlayHandler : MonoBehaviourPunCallbacks
    {
        public enum EQuickPlaySearchType
        {
            None,
            FilteredRoom,
            SimilarRoom
        }

        /// <summary>
        /// Defaults for when the main manager's options are absent or hold 0 or less: the minutes
        /// before a lobby room or an in-progress room is passed over, and the number of regions a
        /// search may visit.
        /// </summary>
        private const int CST_IGNORE_INLOBBY_MIN_DEFAULT = 5;
        private const int CST_IGNORE_INPROGRESS_MIN_DEFAULT = 15;
        private const int CST_MAX_REGIONS_DEFAULT = 2;

        //Excluded Rooms
        private readonly Dictionary<string, QuickPlayExclusion> _leftRooms = new Dictionary<string, QuickPlayExclusion>();

        //Active Search
        private string _currentRoomName;
        private string _currentQuery;
        private int _currentRegionIndex;

        //Filters;
        private QuickPlayOptions _currentOptions;

        /// <summary>
        /// Only this class reads it; the connect, room-list and join callbacks do nothing while it
        /// is false, so joins outside quick play are left alone.
        /// </summary>
        public bool UsingQuickPlay { private get; set; }

        /// <summary>Looks for a room to join with the options, listing the rooms of the SQL lobby region by region.</summary>
        public void SearchForRooms(QuickPlayOptions quickPlayOptions, string sqlQuery)
        {
            _currentOptions = quickPlayOptions;
            _currentQuery = sqlQuery;
            _currentRegionIndex = 0;
            _currentRoomName = null;
            if (!TryCheckRegion(out string errorMessage, out _))
            {
                UsingQuickPlay = false;
                GlobalPanelsHandler.Instance.OpenErrorPanel(errorMessage, null);
                return;
            }
            UsingQuickPlay = true;
            Debug.Log($"[QuickPlay] Searching rooms ({_currentOptions.QuickPlaySearchType}) in {PhotonNetwork.CloudRegion}");
            // A false return means the request was not sent, so the search moves on to the next
            // region instead of waiting for a listing.
            if (!PhotonNetwork.GetCustomRoomList(APIs.Photon.PhotonAPI.GGDTypedLobby, _currentQuery)) ChangeRegion();
        }

        /// <summary>Connected to the next region's master: its rooms are listed.</summary>
        public override void OnConnectedToMaster()
        {
            if (!UsingQuickPlay || !string.IsNullOrEmpty(_currentRoomName)) return;
            if (!PhotonNetwork.GetCustomRoomList(APIs.Photon.PhotonAPI.GGDTypedLobby, _currentQuery)) ChangeRegion();
        }

        public override void OnRoomListUpdate(List<RoomInfo> roomList)
        {
            if (!UsingQuickPlay || !string.IsNullOrEmpty(_currentRoomName)) return;
            QuickPlayRoomInfo found = FindRoomWithCurrentFilterOptions(roomList);
            if (found == null)
            {
                ChangeRegion();
                return;
            }
            // Stored before joining so that later listings and reconnects are ignored, and so that
            // leaving the room is counted once it has been joined.
            _currentRoomName = found.RoomInfo.Name;
            Debug.Log($"[QuickPlay] Joining {_currentRoomName} ({(found.IsInLobby ? "in lobby" : "in progress")})");
            PhotonNetwork.JoinRoom(_currentRoomName);
        }

        /// <summary>No room fits in this region: the search moves to the next, up to the regions allowed.</summary>
        private void ChangeRegion()
        {
            // Example with the default cap of 2 and three regions: the first miss raises the index
            // to 1 and connects to entry 1; the next miss raises it to 2, which reaches min(2, 3),
            // and the prompt shows.
            _currentRegionIndex++;
            if (!TryCheckRegion(out string errorMessage, out List<string> regions) || _currentRegionIndex >= Math.Min(GetMaxRegions(), regions.Count))
            {
                UsingQuickPlay = false;
                Debug.Log("[QuickPlay] No room found");
                // A client that is no longer connected stops with that error text; otherwise the
                // default message is shown.
                GlobalPanelsHandler.Instance.OpenOneButtonPromptPanel("QUICK PLAY", errorMessage ?? "No room matches your search. Try again later or create a game.", "Okay", null);
                return;
            }
            // The search resumes in OnConnectedToMaster once the new region's master server is
            // reached.
            PhotonNetwork.Disconnect();
            PhotonNetwork.ConnectToRegion(regions[_currentRegionIndex]);
        }

        private bool TryCheckRegion(out string errorMessage, out List<string> regions)
        {
            errorMessage = null;
            regions = new List<string>();
            if (!PhotonNetwork.IsConnected)
            {
                errorMessage = "You are not connected to the game's servers.";
                return false;
            }
            // The region connected to comes first, then the others by their order (best ping first).
            regions.Add(PhotonNetwork.CloudRegion);
            // With no region handler the list holds only the current region, so ChangeRegion's
            // index of 1 already ends the search.
            var enabled = PhotonNetwork.NetworkingClient.RegionHandler?.EnabledRegions;
            if (enabled != null)
                foreach (var region in enabled)
                    if (!regions.Contains(region.Code)) regions.Add(region.Code);
            return true;
        }

        private QuickPlayRoomInfo FindRoomWithCurrentFilterOptions(List<RoomInfo> roomList)
        {
            if (roomList == null || roomList.Count == 0) return null;
            return GetHighestPriorityRoom(roomList, true) ?? GetHighestPriorityRoom(roomList, false);
        }

        /// <summary>The fullest room that still has a seat, else any room that fits.</summary>
        private QuickPlayRoomInfo GetHighestPriorityRoom(List<RoomInfo> roomList, bool preferInLobby)
        {
            // Example with lobby rooms holding 3 and 5 of 8 players: both pass the filters, and
            // the room with 5 wins.
            return SearchForHighestPriorityRoom(roomList, preferInLobby, 1, int.MaxValue, true) ?? GetHighestPriorityRoomWithoutPlayerCap(roomList, preferInLobby);
        }

        private QuickPlayRoomInfo GetHighestPriorityRoomWithoutPlayerCap(List<RoomInfo> roomList, bool preferInLobby)
        {
            // Runs only after the pass over occupied rooms found nothing, so in effect it returns
            // the first empty room that fits, in list order.
            return SearchForHighestPriorityRoom(roomList, preferInLobby, 0, int.MaxValue, false);
        }

        private QuickPlayRoomInfo SearchForHighestPriorityRoom(List<RoomInfo> roomList, bool preferInLobby, int minPlayers, int maxPlayers, bool sortByPlayerCount)
        {
            RoomInfo best = null;
            foreach (RoomInfo room in roomList)
            {
                if (!RoomCanBeJoined(room, preferInLobby, minPlayers, maxPlayers)) continue;
                if (best == null) best = room;
                else if (sortByPlayerCount && room.PlayerCount > best.PlayerCount) best = room;
            }
            return best == null ? null : new QuickPlayRoomInfo { RoomInfo = best, IsInLobby = IsInLobby(best) };
        }

        private bool RoomCanBeJoined(RoomInfo roomInfo, bool preferInLobby, int minPlayers, int maxPlayers)
        {
            if (roomInfo == null || !roomInfo.IsOpen) return false;
            // A MaxPlayers of 0 skips this check, so such a room never counts as full.
            if (roomInfo.MaxPlayers > 0 && roomInfo.PlayerCount >= roomInfo.MaxPlayers) return false;
            if (roomInfo.PlayerCount < minPlayers || roomInfo.PlayerCount > maxPlayers) return false;
            bool inLobby = IsInLobby(roomInfo);
            if (inLobby != preferInLobby) return false;
            if (!RoomGameModeIsAllowed(roomInfo)) return false;
            // A room with no level gate reads as 0, so any required level above 0 drops it.
            if (!RoomMeetsLevelRequirement(roomInfo, _currentOptions.LevelGate)) return false;
            // A missing or unreadable language becomes -1 and lets the room through; otherwise it
            // must be the main or the alternate language.
            int language = Property(roomInfo, PhotonNetController.languageByte, -1);
            if (language >= 0 && language != _currentOptions.MainLanguage && language != _currentOptions.AlternateLanguage) return false;
            // Only the string "1" marks a room as translated, and such rooms need
            // IncludeChatTranslation set.
            if (!RoomAllowsChatTranslations(Equals(roomInfo.CustomProperties[PhotonNetController.translationTypeReal], "1"))) return false;
            if (RoomHasBeenExcluded(roomInfo)) return false;
            return !RoomHasBeenWaitingForTooLong(inLobby, Property(roomInfo, PhotonNetController.smallPatch, 0L));
        }

        /// <summary>The room's mode (when it lists one) is the one asked for and not one the game leaves out of quick play.</summary>
        private bool RoomGameModeIsAllowed(RoomInfo roomInfo)
        {
            // The type property counts only when it is a string; otherwise the game-mode key's
            // value is turned into text.
            string mode = roomInfo.CustomProperties[PhotonNetController.type] as string;
            if (mode == null && roomInfo.CustomProperties[APIs.Photon.Constants.RoomPropertyKeys.Gamemode] is object gamemode) mode = gamemode.ToString();
            string[] ignored = GetGlobalQuickPlayOptions()?.IgnoredGameModes;
            if (mode == null) return true;
            if (ignored != null && Array.IndexOf(ignored, mode) >= 0) return false;
            // A mode matches either the EGameMode name of the requested value or that value's own
            // text.
            return mode == ((EGameMode)_currentOptions.GameMode).ToString() || mode == _currentOptions.GameMode.ToString();
        }

        /// <summary>The room is gated at least at the level the player asks for (0: any room).</summary>
        private bool RoomMeetsLevelRequirement(RoomInfo roominfo, int requiredLevel)
        {
            return Property(roominfo, PhotonNetController.levelGateByte, 0) >= requiredLevel;
        }

        private bool RoomAllowsChatTranslations(bool chatTranslation)
        {
            return !chatTranslation || _currentOptions.IncludeChatTranslation;
        }

        private bool RoomHasBeenExcluded(RoomInfo roomInfo)
        {
            // The list is rebuilt for every room checked, so an hour running out takes effect
            // without any clean-up step.
            return Array.IndexOf(GetExcludedRooms(), roomInfo.Name) >= 0;
        }

        private bool RoomHasBeenWaitingForTooLong(bool inLobby, long unixTimeThen)
        {
            if (unixTimeThen <= 0) return false;
            var options = GetGlobalQuickPlayOptions();
            int minutes = inLobby
                ? options != null && options.MinInLobbyIgnore > 0 ? options.MinInLobbyIgnore : CST_IGNORE_INLOBBY_MIN_DEFAULT
                : options != null && options.MinInProgressIgnore > 0 ? options.MinInProgressIgnore : CST_IGNORE_INPROGRESS_MIN_DEFAULT;
            // Stamps are Unix seconds, and a missing or zero stamp never expires. Example with the
            // defaults: a lobby room stamped 600 seconds ago exceeds 5 × 60 = 300 and is passed
            // over; an in-progress room with the same stamp is under 900 and stays.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() - unixTimeThen > minutes * 60L;
        }

        public override void OnJoinedRoom()
        {
            if (!UsingQuickPlay) return;
            // The name stays until the room is left so OnLeftRoom can count it, while clearing
            // UsingQuickPlay ends the search.
            _currentRoomName = PhotonNetwork.CurrentRoom.Name;
            UsingQuickPlay = false;
        }

        /// <summary>Leaving a room quick play found counts against it.</summary>
        public override void OnLeftRoom()
        {
            if (string.IsNullOrEmpty(_currentRoomName)) return;
            Increment();
            _currentRoomName = null;
        }

        private void Increment()
        {
            if (!_leftRooms.TryGetValue(_currentRoomName, out QuickPlayExclusion exclusion))
                _leftRooms[_currentRoomName] = exclusion = new QuickPlayExclusion();
            exclusion.Increment();
        }

        private Objects.GGDQuickPlayOptions GetGlobalQuickPlayOptions()
        {
            return Managers.MainManager.HasInstance ? Managers.MainManager.I.Version?.QuickPlayOptions : null;
        }

        private int GetMaxRegions()
        {
            var options = GetGlobalQuickPlayOptions();
            return options != null && options.MaxRegions > 0 ? options.MaxRegions : CST_MAX_REGIONS_DEFAULT;
        }

        private string[] GetExcludedRooms()
        {
            var excluded = new List<string>();
            foreach (var pair in _leftRooms)
                if (pair.Value.IsExcluded) excluded.Add(pair.Key);
            return excluded.ToArray();
        }

        /// <summary>A room in the lobby has no game started (its state byte is 0, or it has none).</summary>
        private static bool IsInLobby(RoomInfo roomInfo) =>
            Property(roomInfo, PhotonNetController.C0Byte, 0) == 0 && !Equals(roomInfo.CustomProperties[RoomProperty.GameStarted.ToString()], true);

        private static T Property<T>(RoomInfo roomInfo, string key, T fallback)
        {
            object value = roomInfo.CustomProperties[key];
            if (value == null) return fallback;
            // Numeric values convert between types, so a stored byte reads as an int; a value that
            // cannot convert, such as non-numeric text, throws and the fallback is returned.
            try { return (T)Convert.ChangeType(value, typeof(T)); }
            catch (Exception) { return fallback; }
        }
    }
}
