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

namespace Handlers.QuickPlayHandler
{
    /// <summary>
    /// Tracks how often one room has been left and when. _hits is a byte, so a count past 255 would
    /// wrap to zero.
    /// </summary>
    public class QuickPlayExclusion
    {
        /// <summary>
        /// 60 min * 60 s * 1000 ms = 3,600,000 ms, well inside the int range.
        /// </summary>
        private const int ExclusionTimeInMilliseconds = 3600000; //1 HOUR
        private const int CST_MAX_EXCLUSIONS_DEFAULT = 2;

        /// <summary>
        /// Stored as int milliseconds, which can hold up to about 24.8 days before overflowing.
        /// </summary>
        private int _excludedAt;
        private byte _hits;

        private int TimeSinceLastExclusion => 0;
        private bool HasExclusionTimeElapsed => false;
        public bool IsExcluded => false;

        public void Increment()
        {
        }

        private int GetMaxHits()
        {
            return 0;
        }

        private void Decrement()
        {
        }
    }

    public class QuickPlayHandler : MonoBehaviourPunCallbacks
    {
        /// <summary>
        /// None is the enum's default value, so an unset search type reads as None.
        /// </summary>
        public enum EQuickPlaySearchType
        {
            None,
            FilteredRoom,
            SimilarRoom
        }

        /// <summary>
        /// The in-lobby and in-progress thresholds are kept separate so rooms still in the lobby
        /// and rooms already playing get different limits.
        /// </summary>
        private const int CST_IGNORE_INLOBBY_MIN_DEFAULT = 5;
        private const int CST_IGNORE_INPROGRESS_MIN_DEFAULT = 15;
        /// <summary>
        /// Default cap on how many regions one quick-join search may move through.
        /// </summary>
        private const int CST_MAX_REGIONS_DEFAULT = 2;

        //Excluded Rooms
        private readonly Dictionary<string, QuickPlayExclusion> _leftRooms = new Dictionary<string, QuickPlayExclusion>();

        //Active Search
        private string _currentRoomName;
        /// <summary>
        /// The query and region index belong to the search that is currently running.
        /// </summary>
        private string _currentQuery;
        private int _currentRegionIndex;

        //Filters;
        private QuickPlayOptions _currentOptions;

        /// <summary>
        /// Other classes can set this flag, but only this handler can read it.
        /// </summary>
        public bool UsingQuickPlay { private get; set; }

        public void SearchForRooms(QuickPlayOptions quickPlayOptions, string sqlQuery)
        {
        }

        public override void OnConnectedToMaster()
        {
        }

        public override void OnRoomListUpdate(List<RoomInfo> roomList)
        {
        }

        private void ChangeRegion()
        {
        }

        /// <summary>
        /// Returns both an error message and the region list through out parameters, so a caller
        /// can report why a region check failed.
        /// </summary>
        private bool TryCheckRegion(out string errorMessage, out List<string> regions)
        {
            errorMessage = default;
            regions = default;
            return default;
        }

        private QuickPlayRoomInfo FindRoomWithCurrentFilterOptions(List<RoomInfo> roomList)
        {
            return null;
        }

        private QuickPlayRoomInfo GetHighestPriorityRoom(List<RoomInfo> roomList, bool preferInLobby)
        {
            return null;
        }

        private QuickPlayRoomInfo GetHighestPriorityRoomWithoutPlayerCap(List<RoomInfo> roomList, bool preferInLobby)
        {
            return null;
        }

        private QuickPlayRoomInfo SearchForHighestPriorityRoom(List<RoomInfo> roomList, bool preferInLobby, int minPlayers, int maxPlayers, bool sortByPlayerCount)
        {
            return null;
        }

        private bool RoomCanBeJoined(RoomInfo roomInfo, bool preferInLobby, int minPlayers, int maxPlayers)
        {
            return default;
        }

        private bool RoomGameModeIsAllowed(RoomInfo roomInfo)
        {
            return default;
        }

        private bool RoomMeetsLevelRequirement(RoomInfo roominfo, int requiredLevel)
        {
            return default;
        }

        private bool RoomAllowsChatTranslations(bool chatTranslation)
        {
            return default;
        }

        private bool RoomHasBeenExcluded(RoomInfo roomInfo)
        {
            return default;
        }

        /// <summary>
        /// The time is passed as a Unix timestamp in a long, so it does not overflow the way an int
        /// would.
        /// </summary>
        private bool RoomHasBeenWaitingForTooLong(bool inLobby, long unixTimeThen)
        {
            return default;
        }

        public override void OnJoinedRoom()
        {
        }

        public override void OnLeftRoom()
        {
        }

        private void Increment()
        {
        }

        private Objects.GGDQuickPlayOptions GetGlobalQuickPlayOptions()
        {
            return null;
        }

        private int GetMaxRegions()
        {
            return default;
        }

        private string[] GetExcludedRooms()
        {
            return null;
        }
    }
}
