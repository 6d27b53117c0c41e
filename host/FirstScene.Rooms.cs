using Handlers.LoginSceneHandlers;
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
    
        /// <summary>
        /// The panels that join a room by its code (the room's name, which the match's HUD shows and copies), on the menu's
        /// screen: the menu panel (Join Code joins the code typed, Enter in its field the code its label shows; Host Game,
        /// Sign Out) and the guest panel (the code and the guest's name, remembered when its toggle is on; Join, Cancel).
        /// Their places are in StartSettings.CodePanelPlaces.
        /// </summary>
        static void CodePanels(GameObject canvas)
        {
            MenuPanelHandler menu = UI<MenuPanelHandler>(canvas, "Menu Panel");
            menu.roomCodeIF = CodeField(menu.gameObject, "Room Code");
            menu.roomCodeIFalt = (TextMeshProUGUI)menu.roomCodeIF.textComponent;
            menu.roomCodeIF.onSubmit.AddListener(_ => menu.JoinGameAlt());
            CodeButton(menu.gameObject, "Join Code", menu.JoinGame);
            CodeButton(menu.gameObject, "Host Game", menu.HostGame);
            CodeButton(menu.gameObject, "Sign Out", menu.SignOut);

            GuestPanelHandler guest = UI<GuestPanelHandler>(canvas, "Guest Panel");
            guest.roomCodeIF = CodeField(guest.gameObject, "Guest Code");
            guest.usernameIF = CodeField(guest.gameObject, "Guest Name");
            guest.rememberNameToggle = CodeToggle(guest.gameObject, "Remember Name");
            CodeButton(guest.gameObject, "Guest Join", guest.Join);
            CodeButton(guest.gameObject, "Guest Cancel", guest.Cancel);
        }

        /// <summary>A text field at its place.</summary>
        static TMP_InputField CodeField(GameObject panel, string name) => InputField(panel, name, StartSettings.CodePanelPlaces[name]);

        /// <summary>A button at its place, calling its target.</summary>
        static void CodeButton(GameObject panel, string name, UnityEngine.Events.UnityAction target) =>
            MatchScene.Button(panel, name, StartSettings.CodePanelPlaces[name]).onClick.AddListener(target);

        /// <summary>A toggle at its place (off), its image taking the clicks that switch it.</summary>
        static Toggle CodeToggle(GameObject panel, string name)
        {
            Rect place = StartSettings.CodePanelPlaces[name];
            RectTransform rect = UI<RectTransform>(panel, name);
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
            Toggle toggle = rect.gameObject.AddComponent<Toggle>();
            toggle.targetGraphic = rect.gameObject.AddComponent<Image>();
            toggle.isOn = false;
            return toggle;
        }
    }
}
