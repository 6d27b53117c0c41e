/*
 * Holds one Photon room listing that quick play picked, together with whether that room is still
 * in its lobby, which the search logs before joining it.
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
using Newtonsoft.Json.Linq;
using Photon.Voice.Unity;
using UnityEngine.Networking;
using Random = System.Random;

namespace Handlers.QuickPlayHandler
{
    public class QuickPlayRoomInfo
    {
        public RoomInfo RoomInfo;
        public bool IsInLobby;
    }
}
