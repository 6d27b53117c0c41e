// Stand-in for the Photon client with no server (Photon.Pun): the scene sync of PhotonNetwork. With
// AutomaticallySyncScene on, the master client's LoadLevel puts the scene's name in the room's properties, and every
// other client of the room that syncs loads that scene: on joining, when it turns syncing on while in the room, and
// when the master loads another. Only this process's own client (PhotonNetwork's) has scenes to load.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public static partial class PhotonNetwork
    {
        /// <summary>The room property that holds the scene the master client loaded.</summary>
        public const string CurrentSceneProperty = "curScn";

        private static bool automaticallySyncScene;
        private static string levelLoading;
        private static AsyncOperation levelLoad;

        static PhotonNetwork() { NetworkingClient.AddCallbackTarget(new SceneSync()); }

        /// <summary>Whether the clients of a room load the master client's scene; turned on in a room, the room's scene loads.</summary>
        public static bool AutomaticallySyncScene
        {
            get { return automaticallySyncScene; }
            set
            {
                automaticallySyncScene = value;
                if (value && InRoom) LoadLevelIfSynced();
            }
        }

        /// <summary>Loads the scene; the master client of a syncing room has the others follow.</summary>
        public static void LoadLevel(string levelName)
        {
            if (automaticallySyncScene && InRoom && IsMasterClient)
                CurrentRoom.SetCustomProperties(new Hashtable { { CurrentSceneProperty, levelName } });
            levelLoading = levelName;
            levelLoad = SceneManager.LoadSceneAsync(levelName);
        }

        /// <summary>A syncing client that is not the master loads the room's scene unless it has it or is loading it.</summary>
        private static void LoadLevelIfSynced()
        {
            if (!automaticallySyncScene || !InRoom || IsMasterClient) return;
            if (!(CurrentRoom.CustomProperties[CurrentSceneProperty] is string scene)) return;
            bool loading = levelLoad != null && !levelLoad.isDone;
            if (loading ? scene == levelLoading : scene == SceneManager.GetActiveScene().name) return;
            levelLoading = scene;
            levelLoad = SceneManager.LoadSceneAsync(scene);
        }

        /// <summary>Hears the local client join a room and the room's scene change.</summary>
        private sealed class SceneSync : IMatchmakingCallbacks, IInRoomCallbacks
        {
            public void OnJoinedRoom() { LoadLevelIfSynced(); }

            public void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged)
            {
                if (propertiesThatChanged.ContainsKey(CurrentSceneProperty)) LoadLevelIfSynced();
            }

            public void OnFriendListUpdate(List<FriendInfo> friendList) { }
            public void OnCreatedRoom() { }
            public void OnCreateRoomFailed(short returnCode, string message) { }
            public void OnJoinRoomFailed(short returnCode, string message) { }
            public void OnJoinRandomFailed(short returnCode, string message) { }
            public void OnLeftRoom() { }
            public void OnPlayerEnteredRoom(Player newPlayer) { }
            public void OnPlayerLeftRoom(Player otherPlayer) { }
            public void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps) { }
            public void OnMasterClientSwitched(Player newMasterClient) { }
        }
    }
}
