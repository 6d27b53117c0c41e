using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class FirstScene
    {
        /// <summary>
        /// The rooms list's column of rows (laid out from its top, StartSettings.RoomRows) and its row prefabs, standard
        /// and full: a row holds its texts, its join button over the whole row (a click picks its room) and its animator.
        /// The prefabs lie under an inactive holder, so only their copies run.
        /// </summary>
        static void RoomRows(RoomsListHandler rooms)
        {
            RectTransform column = UI<RectTransform>(rooms.gameObject, "Rooms");
            column.sizeDelta = StartSettings.RoomRows.size;
            column.position = new Vector3(StartSettings.RoomRows.x, StartSettings.RoomRows.y, 0f);
            column.gameObject.AddComponent<VerticalLayoutGroup>().spacing = StartSettings.RoomRowSpacing;
            rooms.roomsContainer = column;

            var holder = new GameObject("Room Row Prefabs");
            holder.SetActive(false);
            rooms.roomPrefabs = new[]
            {
                new RoomUIPrefab { roomUIType = ERoomUIType.Standard, roomPrefab = RoomRow(holder, "Room Row") },
                new RoomUIPrefab { roomUIType = ERoomUIType.RoomFull, roomPrefab = RoomRow(holder, "Full Room Row") }
            };
        }

        static GameObject RoomRow(GameObject holder, string name)
        {
            RoomPrefabHandler row = UI<RoomPrefabHandler>(holder, name);
            ((RectTransform)row.transform).sizeDelta = StartSettings.RoomRowSize;
            row.ButtonAnimator = row.gameObject.AddComponent<Animator>();
            MatchScene.Parts(row);
            // The join button lies over the row's texts and images, so a click anywhere on the row reaches it.
            MainUIButtonHandler join = MenuButton(row.gameObject, "Join");
            ((RectTransform)join.transform).sizeDelta = StartSettings.RoomRowSize;
            join.gameObject.AddComponent<Image>();
            join.animator = join.gameObject.AddComponent<Animator>();
            row.JoinRoomBtn = join;
            return row.gameObject;
        }
    }
}
