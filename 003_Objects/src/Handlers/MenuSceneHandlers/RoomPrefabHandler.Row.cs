using System.Collections;
using System.Collections.Generic;
using Objects.UI;
using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public partial class RoomPrefabHandler
    {
        // The row's texts, as the room list sets and sorts them.
        public TextMeshProUGUI nameText => roomName;
        public TextMeshProUGUI modeText => roomMode;
        public TextMeshProUGUI mapNameText => roomMap;
        public TextMeshProUGUI pingText => roomPing;
        public TextMeshProUGUI playerCountText => roomPlayers;

        /// <summary>The room the row shows.</summary>
        public RoomInfo roomInfoResult { get => room; set => room = value; }

        /// <summary>The ids of the players who entered the room.</summary>
        public List<string> roomEntryList = new List<string>();

        public MainUIButtonHandler JoinButton => JoinRoomBtn;

        /// <summary>Shows the picture of the room's map (Resources/Maps/map) as the row's background.</summary>
        public IEnumerator SetImage()
        {
            yield return null;
            if (room == null || backgroundImage == null) yield break;
            Sprite sprite = Resources.Load<Sprite>("Maps/" + room.CustomProperties[RoomProperties.Map]);
            if (sprite != null) backgroundImage.sprite = sprite;
        }
    }
}
