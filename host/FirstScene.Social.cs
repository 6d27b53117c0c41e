using System.Collections.Generic;
using System.Reflection;
using Handlers.CommonHandlers;
using Handlers.MenuSceneHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velnodex.Friends;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The first scene's social parts. On the main manager (so they live across the scenes): the room's chat manager,
    /// the profanity handler (it loads the blocked words' lists and censors the chat while the player's settings say
    /// so), the friend manager (it polls the friend state from the game's services) and the game's logger. On screen 0:
    /// the friends button, which opens the friends panel (a row a friend or friend request; the rows' buttons call the
    /// services), the chat with a friend, the menu's gamepad shortcuts (MenuUiGamepadHandler, on the menu's event system)
    /// and the announcement panel, where the news shows. Their places are in StartSettings.Social.
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildSocial(scr_MenuManager menus, MainManager manager)
        {
            // The main manager's social parts and the news live on with it: made once.
            bool livedOn = manager.chatManager != null;
            if (!livedOn)
            {
                manager.chatManager = Child<ChatManager>(manager.gameObject, "ChatManager");
                ProfanityHandler profanity = Child<ProfanityHandler>(manager.gameObject, "ProfanityHandler");
                StartSettings.Apply(profanity);
                manager.friendManager = Child<FriendManager>(manager.gameObject, "FriendManager");
                Child<AppSyncManager>(manager.gameObject, "AppSyncManager");
                Child<GameLoggerHandler>(manager.gameObject, "GameLoggerHandler");
                StartSettings.PostNews(Handlers.VerificationHandler.I.backendUrl);
            }

            GameObject screen = menus.menus[0];
            GameObject canvas = screen.transform.Find("Main Menu Canvas").gameObject;
            MenuManager menu = Child<MenuManager>(screen, "MenuManager");
            menu.gamepadNavHelper = menu.gameObject.AddComponent<GamepadNavHelper>();
            menu.localGoosePrefab = Child<GooseBase>(menu.gameObject, "Local Goose").gameObject;

            FriendButton friends = Friends(canvas, menu, StartSettings.SocialPlaces["Friends"]);

            MenuUiGamepadHandler gamepad = screen.transform.Find("EventSystem").gameObject.AddComponent<MenuUiGamepadHandler>();
            gamepad.friendsButton = friends;
            gamepad.announcementCloseButton = AnnouncementPanel(canvas);
            if (!livedOn && Object.FindObjectOfType<ClientSettings>(true) is ClientSettings settings) BugReportTab(settings);
        }

        /// <summary>
        /// The client settings' bug report tab: its "Bug Report" view with the category and sub-category lists, the
        /// description (checked as it is typed, as a list's choice checks it: the send button lights once the report may be sent), the send button
        /// (SubmitBugReport), the support text where the answer shows, and the reported player's name.
        /// </summary>
        static void BugReportTab(ClientSettings settings)
        {
            var tabs = (ClientSettings.ClientSettingsTab[])typeof(ClientSettings).GetField("tabs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(settings);
            int index = System.Array.FindIndex(tabs, tab => tab.tab == ClientSettings.EClientSettingsTabs.BugReport);
            tabs[index].tabContent.transform.SetAsLastSibling(); // the shown page lies over the panel's other parts
            ScrollRect view = UI<ScrollRect>(tabs[index].tabContent, "Bug Report");
            tabs[index].scrollRect = new[] { view };
            // The tab's button opens the report anew (its lists, the empty description, the dimmed send button).
            tabs[index].tabHandler.button.onClick.AddListener(settings.OpenBugReport);
            var selectors = new List<GamepadSelector>();
            foreach (var (field, name, choose) in new (string, string, UnityAction)[]
                { ("categoryDropdown", "Category", settings.SelectCategory), ("subCategoryDropdown", "Sub Category", settings.SelectSubCategory) })
            {
                TMP_Dropdown list = ReportList(view.gameObject, name, choose, settings.CheckValidBugReport);
                DropdownHelper helper = list.gameObject.AddComponent<DropdownHelper>();
                helper.optionTranslateKeys = new string[0];
                Set(settings, field, helper);
                GamepadSelector selector = list.gameObject.AddComponent<GamepadSelector>();
                Set(selector, "selectable", list);
                selectors.Add(selector);
            }
            Set(settings, "gamepadSelectors", new[] { new ClientSettings.ClientSettingsGamepadSelectors { type = ClientSettings.EClientSettingsTabs.BugReport, selectors = selectors } });
            ReportCategories(settings);
            Set(settings, "subCategoryHelper", UI<SimpleScrollingHelper>(view.gameObject, "Sub Category Items"));
            TMP_InputField description = InputField(view.gameObject, "Description", StartSettings.BugReportPlaces["Description"]);
            description.onValueChanged.AddListener(_ => settings.CheckValidBugReport());
            Set(settings, "description", description);
            Button send = MatchScene.Button(view.gameObject, "Send", StartSettings.BugReportPlaces["Send"]);
            send.onClick.AddListener(settings.SubmitBugReport);
            MainUIButtonHandler sendButton = send.gameObject.AddComponent<MainUIButtonHandler>();
            sendButton.button = send;
            Set(settings, "sendButton", MatchScene.Parts(sendButton));
            TextMeshProUGUI support = UI<TextMeshProUGUI>(view.gameObject, "Support Text");
            support.raycastTarget = false; // the answer's text takes no clicks
            Set(settings, "supportText", support);
            Image reported = UI<Image>(view.gameObject, "Reported Player");
            Set(reported.gameObject.AddComponent<NameChanger>(), "label", UI<TextMeshProUGUI>(reported.gameObject, "Name"));
            reported.gameObject.SetActive(false);
            Set(settings, "supportReportPlayer", reported);
        }

        /// <summary>
        /// The friends button at its place (it opens the friends panel, which the menu manager holds), the panel and the
        /// chat with a friend: the menu's screen 0 holds them, and the match's HUD the same.
        /// </summary>
        internal static FriendButton Friends(GameObject canvas, MenuManager menu, Rect place)
        {
            Button friendsButton = MatchScene.Button(canvas, "Friends", place);
            FriendButton friends = friendsButton.gameObject.AddComponent<FriendButton>();
            friends.Notification = UI<Image>(friendsButton.gameObject, "Notification").gameObject;
            friendsButton.onClick.AddListener(friends.OpenFriendPanel);
            menu.friendsPanel = FriendsPanel(canvas, friends, menu);
            FriendChatPanel(canvas);
            return friends;
        }

        /// <summary>
        /// A list of the bug report at its place, its caption showing the choice. Its open list (the template) is a column
        /// of items under it, an item an option: its toggle picks the option, then its button calls the choice and checks
        /// the report (the send button lights once the report may be sent).
        /// </summary>
        static TMP_Dropdown ReportList(GameObject parent, string name, UnityAction choose, UnityAction check)
        {
            Rect place = StartSettings.BugReportPlaces[name];
            Button frame = MatchScene.Button(parent, name, place);
            TMP_Dropdown list = frame.gameObject.AddComponent<TMP_Dropdown>();
            Object.DestroyImmediate(frame);
            list.captionText = UI<TextMeshProUGUI>(list.gameObject, "Label");
            RectTransform template = UI<RectTransform>(list.gameObject, "Template");
            template.sizeDelta = new Vector2(place.width, place.height * StartSettings.ReportListItems);
            template.position = new Vector3(place.x, place.y - (place.height + template.sizeDelta.y) / 2, 0f);
            template.gameObject.AddComponent<VerticalLayoutGroup>();
            Image item = UI<Image>(template.gameObject, "Item");
            item.rectTransform.sizeDelta = place.size;
            item.gameObject.AddComponent<Toggle>();
            UI<TextMeshProUGUI>(item.gameObject, "Item Label");
            Button pick = item.gameObject.AddComponent<Button>();
            UnityEditor.Events.UnityEventTools.AddPersistentListener(pick.onClick, choose);
            UnityEditor.Events.UnityEventTools.AddPersistentListener(pick.onClick, check);
            template.gameObject.SetActive(false);
            list.template = template;
            return list;
        }

        /// <summary>The bug report's categories (the settings' reportInfos, as the scene holds them): each with its sub-categories.</summary>
        static void ReportCategories(ClientSettings settings)
        {
            const BindingFlags nested = BindingFlags.NonPublic | BindingFlags.Public;
            System.Type infoType = typeof(ClientSettings).GetNestedType("ReportInfo", nested);
            System.Type categoryType = typeof(ClientSettings).GetNestedType("ReportCategoryInfo`1", nested);
            object Category(System.Type kind, string name)
            {
                object category = System.Activator.CreateInstance(categoryType.MakeGenericType(kind));
                category.GetType().GetField("categoryType").SetValue(category, new ReportCategory { name = name });
                category.GetType().GetField("translation").SetValue(category, new TranslationItem { fallbackValue = name });
                return category;
            }
            var infos = System.Array.CreateInstance(infoType, StartSettings.ReportCategories.Length);
            for (int i = 0; i < infos.Length; i++)
            {
                var (main, subs) = StartSettings.ReportCategories[i];
                object info = System.Activator.CreateInstance(infoType);
                infoType.GetField("mainCategory").SetValue(info, Category(typeof(IReportCategory), main));
                var subCategories = System.Array.CreateInstance(categoryType.MakeGenericType(typeof(IReportSubCategory)), subs.Length);
                for (int j = 0; j < subs.Length; j++) subCategories.SetValue(Category(typeof(IReportSubCategory), subs[j]), j);
                infoType.GetField("subCategories").SetValue(info, subCategories);
                infos.SetValue(info, i);
            }
            Set(settings, "reportInfos", infos);
        }

        /// <summary>The friends panel (hidden), its close button, and the holder of its rows with the row's prefab.</summary>
        static GameObject FriendsPanel(GameObject canvas, FriendButton friends, MenuManager menu)
        {
            GameObject panel = Panel(canvas, "Friends Panel", StartSettings.SocialPlaces["Friends Panel"]);
            MatchScene.Button(panel, "Close", StartSettings.SocialPlaces["Friends Close"]).onClick.AddListener(friends.CloseFriendPanel);
            MenuManager.FriendsListHolder holder = UI<MenuManager.FriendsListHolder>(panel, "Friends List");
            // A column of rows laid out from its top, each keeping its place and size (its buttons move with it).
            Place(holder.gameObject, StartSettings.SocialPlaces["Friends List"]);
            holder.gameObject.AddComponent<VerticalLayoutGroup>().spacing = StartSettings.FriendRowSpacing;
            menu.friendsListHolder = holder;
            FriendPanelHandler handler = panel.AddComponent<FriendPanelHandler>();
            Set(handler, "friendsHolder", holder.transform);
            // The friend code of a player to befriend, typed then Enter: their row shows with its Add button.
            InputField(panel, "Friend Code", StartSettings.SocialPlaces["Friend Code"]).onSubmit.AddListener(handler.FindPlayer);
            var prefabs = new GameObject("Friend Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(panel.transform, false);
            Set(handler, "friendPrefab", FriendRow(prefabs));
            return panel;
        }

        /// <summary>
        /// A friend's row (the prefab of the rows): its name, presence and notes, and its buttons, each calling the row's member for it (add and
        /// accept send the friend request, block, delete, chat, join the friend's game or ask to, turn a join request or
        /// an invite down, invite).
        /// </summary>
        static Friend FriendRow(GameObject prefabs)
        {
            Friend row = UI<Friend>(prefabs, "Friend");
            // Made at the first row's place: its buttons' places are that row's, and each copy's lie where it stands.
            Place(row.gameObject, StartSettings.FriendRow(0));
            MatchScene.Parts(row);
            UI<RectTransform>(row.gameObject, "FriendStateAcceptFriends");
            UI<TextMeshProUGUI>(row.Note.gameObject, "Note Text");
            row.Add = RowButton(row, "Add", row.AddFriend);
            row.Accept = RowButton(row.AcceptFriendGroup, "Accept", row.AddFriend);
            row.Block = new[] { RowButton(row, "Block", null) };
            UnityEditor.Events.UnityEventTools.AddIntPersistentListener(row.Block[0].button.onClick, row.BlockFriend, 0);
            row.Delete = new[] { RowButton(row, "Delete", row.DeleteFriend).GetComponent<Image>() };
            row.ChatButton = new[] { RowButton(row, "Chat", row.OpenChat).gameObject };
            row.joinButton = RowButton(row, "Join", row.JoinFriend);
            row.requestButton = RowButton(row, "Ask To Join", row.RequestToJoinGame);
            row.denyJoinButton = RowButton(row, "Deny Join", row.DenyJoinGame);
            row.denyInviteButton = RowButton(row, "Deny Invite", row.DenyInviteToGame);
            row.InviteButton = new[] { RowButton(row, "Invite", row.InviteToGame) };
            // Hidden until the row's state shows them: a friend's buttons, a request's answer, its wait, the join and invite marks.
            foreach (Component hidden in new Component[] { row.ChatButton[0].transform, row.GiftButton.transform, row.Delete[0], row.joinButton, row.requestButton,
                row.denyJoinButton, row.denyInviteButton, row.InviteButton[0], row.AcceptFriendGroup.transform, row.Waiting.transform,
                row.FriendStateRequestJoin.transform, row.FriendStateAcceptJoin.transform })
                hidden.gameObject.SetActive(false);
            return row;
        }

        static MainUIButtonHandler RowButton(Component row, string name, UnityAction click) => RowButton(row.gameObject, name, click);

        static MainUIButtonHandler RowButton(GameObject parent, string name, UnityAction click)
        {
            Button button = MatchScene.Button(parent, name, StartSettings.FriendRowButtons[name]);
            // The row's own members, as the prefab's saved listeners (each copy of the row calls its own).
            if (click != null) UnityEditor.Events.UnityEventTools.AddPersistentListener(button.onClick, click);
            MainUIButtonHandler handler = button.gameObject.AddComponent<MainUIButtonHandler>();
            handler.button = button;
            return MatchScene.Parts(handler);
        }

        /// <summary>The chat with a friend (hidden until a row's chat button opens it): its history, field and send button.</summary>
        static void FriendChatPanel(GameObject canvas)
        {
            GameObject go = UI<RectTransform>(canvas, "Friend Chat").gameObject;
            go.AddComponent<CanvasGroup>();
            FriendChatPanelHandler chat = go.AddComponent<FriendChatPanelHandler>();
            GameObject panel = Panel(go, "Friend Chat Panel", StartSettings.SocialPlaces["Friend Chat"]);
            Set(chat, "panelAnimator", panel.AddComponent<Animator>());
            Set(chat, "gamepadNavHelper", go.AddComponent<GamepadNavHelper>());
            Button send = MatchScene.Button(panel, "Send", StartSettings.SocialPlaces["Friend Chat Send"]);
            ModularUIButtonHandler sendButton = send.gameObject.AddComponent<ModularUIButtonHandler>();
            sendButton.button = send;
            sendButton.colorLibrary = StartSettings.ButtonColors;
            MatchScene.Parts(sendButton);
            sendButton.light = UI<Image>(send.gameObject, "Light");
            Set(chat, "sendButton", sendButton);
            TMP_InputField field = InputField(panel, "Message", StartSettings.SocialPlaces["Friend Chat Field"]);
            field.onValueChanged.AddListener(_ => chat.OnTyping());
            field.onSubmit.AddListener(_ => chat.SendChatMessage());
            Set(chat, "messageToSend", field);
            Set(chat, "messagesHolder", UI<RectTransform>(panel, "Messages"));
            MatchScene.Button(panel, "Close", StartSettings.SocialPlaces["Friend Chat Close"]).onClick.AddListener(() => { chat.ClosePanel(); chat.AnimationEvent_DisablePanel(); });
            var prefabs = new GameObject("Message Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(go.transform, false);
            chat.messagePrefab = FriendMessage(prefabs, "Message");
            chat.messageFlippedPrefab = FriendMessage(prefabs, "Message Flipped");
            chat.systemMessagePrefab = FriendMessage(prefabs, "System Message");
            MatchScene.Parts(chat);
            panel.SetActive(false);
        }

        static GameObject FriendMessage(GameObject prefabs, string name)
        {
            FriendMessageScript message = MatchScene.Parts(UI<FriendMessageScript>(prefabs, name));
            message.gooseObject.AddComponent<GooseBase>();
            message.gamepadNavHelper = message.gameObject.AddComponent<GamepadNavHelper>();
            return message.gameObject;
        }

        /// <summary>The announcement panel (hidden until the news shows), and its close button, which hides it.</summary>
        static Button AnnouncementPanel(GameObject canvas)
        {
            GameObject panel = Panel(canvas, "AnnouncementPanel", StartSettings.SocialPlaces["Announcement"]);
            AnnouncementButton.Announcement.Instance.panel = panel;
            Button close = MatchScene.Button(panel, "Close", StartSettings.SocialPlaces["Announcement Close"]);
            close.onClick.AddListener(() => MenuSceneHandler.Instance.ShowAnnouncement(false));
            return close;
        }

        /// <summary>A hidden panel at its place; its image takes the clicks that fall on it.</summary>
        static GameObject Panel(GameObject parent, string name, Rect place)
        {
            Button frame = MatchScene.Button(parent, name, place);
            GameObject panel = frame.gameObject;
            Object.DestroyImmediate(frame);
            panel.SetActive(false);
            return panel;
        }
    }
}
