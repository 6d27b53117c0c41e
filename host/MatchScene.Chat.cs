using Handlers;
using Handlers.CommonHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The match's chat: what the chat panels read in the scene (its panels handler, the UI manager with the input
    /// manager's player input, the sound manager with its voice message recorder), the lobby's panel with its chat
    /// button, which opens the lobby's chat panel (the map's), and the meeting's chat panel on the meeting's canvas,
    /// shown with the meeting. A chat panel's field sends what is typed with Enter or its send button; a message's
    /// sender opens their profile (its report and block rows, the report's confirmation) through the panel's own members.
    /// </summary>
    public static partial class MatchScene
    {
        /// <summary>The lobby's chat button, and the chat panels' places with their fields and buttons (centre and size, in pixels).</summary>
        public static readonly Rect ChatButton = new Rect(1540, 1020, 120, 80);
        public static readonly Rect LobbyChat = new Rect(1500, 520, 560, 560);
        public static readonly Rect MeetingChat = new Rect(1560, 600, 560, 600);
        public static Rect ChatField(Rect panel) => new Rect(panel.x - 40, panel.y - panel.height / 2 + 50, panel.width - 120, 60);
        public static Rect ChatSend(Rect panel) => new Rect(panel.x + panel.width / 2 - 50, panel.y - panel.height / 2 + 50, 80, 60);
        public static Rect ChatClose(Rect panel) => new Rect(panel.x + panel.width / 2 - 30, panel.y + panel.height / 2 - 30, 50, 50);
        /// <summary>The profile's report and block buttons, and the report's confirmation (yes, no), in the panel's middle.</summary>
        public static Rect ChatReport(Rect panel) => new Rect(panel.x - 100, panel.y, 160, 60);
        public static Rect ChatBlock(Rect panel) => new Rect(panel.x + 100, panel.y, 160, 60);
        public static Rect ChatYes(Rect panel) => new Rect(panel.x - 100, panel.y - 100, 160, 60);
        public static Rect ChatNo(Rect panel) => new Rect(panel.x + 100, panel.y - 100, 160, 60);
        /// <summary>Where a panel's messages lie (each over the one before): a click on a player's opens their profile.</summary>
        public static Rect ChatMessage(Rect panel) => new Rect(panel.x, panel.y, panel.width - 80, 60);

        static void BuildChat(MapManager map, GameObject hud, VotingPanelHandler voting)
        {
            GameObject chat = Root("Chat");
            chat.AddComponent<ScenePanelsHandler>();
            UIManager ui = chat.AddComponent<UIManager>();
            ui.playerInput = Object.FindObjectOfType<InputManager>()?.playerInput;
            // The unlockables' catalogue begins with the default look, which a profile shows for a cosmetic it doesn't know.
            ui.unlockables.unlockableDatabase.Add(new Objects.UnlockableInfo());
            if (Object.FindObjectOfType<SoundManager>() == null)
                Child<VoiceMessageRecorder>(chat, "Sounds").gameObject.AddComponent<SoundManager>();

            map.chatPanelHandler = ChatPanel(hud, "Lobby Chat", LobbyChat, false);
            map.chatPanelHandler.gameObject.SetActive(false);
            LobbyPanelHandler lobby = Child<LobbyPanelHandler>(hud, "Lobby Panel");
            Button chatButton = Button(lobby.gameObject, "Chat", ChatButton);
            chatButton.onClick.AddListener(map.chatPanelHandler.OpenPanel);
            Set(lobby, "chatButton", chatButton.transform);
            Set(lobby, "chatButtonImage", chatButton.GetComponent<Image>());
            Parts(lobby);

            GameObject meeting = voting.transform.Find("Meeting Canvas").gameObject;
            ChatPanelHandler meetingChat = ChatPanel(meeting, "Meeting Chat", MeetingChat, true);
            voting.meetingChatPanelHandler = meetingChat;
            voting.meetingChatPanelRect = (RectTransform)meetingChat.transform;
            Set(voting, "chatInputField", Get<TMP_InputField>(meetingChat, "messageToSend"));
            Set(voting, "chatSendButton", Get<ModularUIButtonHandler>(meetingChat, "sendButton").button);
        }

        /// <summary>
        /// A chat panel at its place (its image takes the clicks that fall on it): the chat's container (the messages,
        /// the field with its send button), the profile's (the report and block rows) and the report's confirmation,
        /// with the message, system message and toast prefabs. The close button hides it (ClosePanel, then the close
        /// animation's end, AnimationEvent_DisablePanel).
        /// </summary>
        static ChatPanelHandler ChatPanel(GameObject parent, string name, Rect place, bool meeting)
        {
            Button frame = Button(parent, name, place);
            GameObject go = frame.gameObject;
            Object.DestroyImmediate(frame);
            go.AddComponent<CanvasGroup>();
            go.AddComponent<Animator>();
            ChatPanelHandler panel = go.AddComponent<ChatPanelHandler>();
            Set(panel, "isMeetingPanel", meeting);
            Set(panel, "panelAnimator", go.GetComponent<Animator>());
            Set(panel, "panelCanvasGroup", go.GetComponent<CanvasGroup>());

            var containers = new GameObject[5];
            for (int i = 0; i < containers.Length; i++)
            {
                containers[i] = UiChild<RectTransform>(go, "Container " + i).gameObject;
                containers[i].SetActive(i == 0);
            }
            Set(panel, "containers", containers);
            Set(panel, "messagesHolder", UiChild<RectTransform>(containers[0], "Messages"));
            RectTransform bottomRow = UiChild<RectTransform>(containers[0], "Bottom Row");
            Set(panel, "bottomRow", bottomRow);

            TMP_InputField field = FirstScene.InputField(bottomRow.gameObject, "Message", ChatField(place));
            field.onValueChanged.AddListener(_ => panel.OnTyping());
            field.onSubmit.AddListener(_ => panel.SendChatMessage());
            Set(panel, "messageToSend", field);

            Button send = Button(bottomRow.gameObject, "Send", ChatSend(place));
            ModularUIButtonHandler sendButton = send.gameObject.AddComponent<ModularUIButtonHandler>();
            sendButton.button = send;
            sendButton.colorLibrary = StartSettings.ButtonColors;
            Parts(sendButton);
            send.onClick.AddListener(panel.SendChatMessage);
            Set(panel, "sendButton", sendButton);
            Set(panel, "sendMessageIcon", UiChild<Image>(send.gameObject, "Send Icon").gameObject);
            Button(go, "Close", ChatClose(place)).onClick.AddListener(() => { panel.ClosePanel(); panel.AnimationEvent_DisablePanel(); });

            GameObject reportRow = UiChild<RectTransform>(containers[3], "Report Row").gameObject;
            Button(reportRow, "Report", ChatReport(place)).onClick.AddListener(panel.ReportPlayer);
            Set(panel, "reportRow", reportRow);
            Set(panel, "reportText", UiChild<TextMeshProUGUI>(reportRow, "Report Text"));
            GameObject blockRow = UiChild<RectTransform>(containers[3], "Block Row").gameObject;
            Button(blockRow, "Block", ChatBlock(place)).onClick.AddListener(panel.BlockUID);
            Set(panel, "blockRow", blockRow);
            Set(panel, "blockText", UiChild<TextMeshProUGUI>(blockRow, "Block Text"));
            Set(panel, "yesButtons", new[] { ReportButton(containers[4], "Yes", ChatYes(place), panel.ReportPlayer) });
            Set(panel, "noButtons", new[] { ReportButton(containers[4], "No", ChatNo(place), () => panel.SetPanelActive(0)) });

            var prefabs = new GameObject("Message Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(go.transform, false);
            GameObject message = MessagePrefab(prefabs, "Message", true, place);
            Set(panel, "messagePrefab", message);
            Set(panel, "messageFlippedPrefab", MessagePrefab(prefabs, "Message Flipped", true, place));
            Set(panel, "systemMessagePrefab", MessagePrefab(prefabs, "System Message", false, place));
            Set(panel, "systemErrorMessagePrefab", MessagePrefab(prefabs, "System Error Message", false, place));
            ChatToastHandler toast = Parts(UiChild<ChatToastHandler>(prefabs, "Toast"));
            Get<RectTransform>(toast, "fillTransform").gameObject.AddComponent<MessageHandler>();
            Set(panel, "messageToastPrefab", toast.gameObject);
            Parts(panel);
            // The parts the panel's fields hold (its texts and pictures) lie over its messages but take no clicks.
            foreach (Graphic part in go.GetComponentsInChildren<Graphic>(true))
                if (part.transform.parent == go.transform && part.GetComponent<Selectable>() == null) part.raycastTarget = false;
            return panel;
        }

        /// <summary>A message's prefab: its text (with the sender's name and background for a player's message, which takes the clicks).</summary>
        static GameObject MessagePrefab(GameObject prefabs, string name, bool player, Rect panel)
        {
            GameObject go = UiChild<RectTransform>(prefabs, name).gameObject;
            TextMeshProUGUI text = UiChild<TextMeshProUGUI>(go, "Text");
            text.raycastTarget = false; // a system message lying over a player's takes no click
            Set(go.AddComponent<MessageHandler>(), "messageText", text);
            if (player) Get<Image>(Parts(go.AddComponent<UserMessageHandler>()), "background").rectTransform.sizeDelta = ChatMessage(panel).size;
            return go;
        }

        /// <summary>A button of the report's confirmation.</summary>
        static MainUIButtonHandler ReportButton(GameObject parent, string name, Rect place, UnityEngine.Events.UnityAction click)
        {
            Button button = Button(parent, name, place);
            button.onClick.AddListener(click);
            MainUIButtonHandler handler = button.gameObject.AddComponent<MainUIButtonHandler>();
            handler.button = button;
            return Parts(handler);
        }

        /// <summary>A serialized field's value (one the class keeps private).</summary>
        static T Get<T>(object component, string field) =>
            (T)component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(component);
    }
}
