using ExitGames.Client.Photon;
using Manager;
using PlayFab;
using Handlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Firebase.Auth;
using GameAnalyticsSDK;
using Handlers.Pool;
using TMPro;
using Unity.VisualScripting;
using System;
using System.Collections.Concurrent;
using AssetBundles;
using Controls;
using Controls.Map;
using Controls.Unique;
using GGD.Event;
using Manager.GameServerHTTP;
using Mapbox.Utils;
using Newtonsoft.Json.Linq;
using Optimization.Pooling;
using Photon.Voice.Unity;
using Settings;
using Settings.Getter;
using UnityEngine.Networking;
using Vehicle;
using static Controls.UIHandler;
using Random = System.Random;

namespace Handlers.QuickPlayHandler
{
    /// <summary>
    /// Wraps a Photon RoomInfo, a snapshot taken from the lobby room list, together with whether
    /// that room is still in its lobby. This lets a chosen room carry that state without checking
    /// it again.
    /// </summary>
    public class QuickPlayRoomInfo
    {
        public RoomInfo RoomInfo;
        public bool IsInLobby;
    }
}
