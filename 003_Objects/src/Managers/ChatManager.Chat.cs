using System;
using System.Collections;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The room's chat: a message is sent to everyone in the room as a Photon event and, when it
    /// arrives, handed to the chat panels with its sender (censored while the player's settings say
    /// so); system messages are told locally.
    /// </summary>
    public partial class ChatManager
    {
        /// <summary>The event code of a chat message.</summary>
        public const byte CHAT_MESSAGE_EVENT = 162;

        /// <summary>A message received: its sender (none for the system), text, whether the sender is a ghost or spectator, and its translation.</summary>
        public delegate void ReceivedMessage(PlayableEntity sender, string message, bool isGhost, bool isSpectator, ChatTranslationType translationType);

        public static ChatManager Instance { get; private set; }

        public event ReceivedMessage OnReceivedController;

        /// <summary>Raised when the room's chat is ready.</summary>
        public event Action OnRoomChatSetup;

        /// <summary>A message came while no chat window was open.</summary>
        public bool isNewMessage;

        /// <summary>Voice messages can be sent and played.</summary>
        public bool CanReceiveVoiceMessage;

        public int MessageCount { get; private set; }

        public bool IsChatConnected => PhotonNetwork.InRoom;

        private bool wasInRoom;

        private void Awake()
        {
            Instance = this;
            PhotonNetwork.NetworkingClient.EventReceived += OnEvent;
        }

        private void OnDestroy()
        {
            PhotonNetwork.NetworkingClient.EventReceived -= OnEvent;
            if (Instance == this)
                Instance = null;
        }

        private void Update()
        {
            if (PhotonNetwork.InRoom == wasInRoom)
                return;
            wasInRoom = PhotonNetwork.InRoom;
            if (wasInRoom)
                OnRoomChatSetup?.Invoke();
        }

        /// <summary>Sends the text, as typed, to everyone in the room.</summary>
        public void SendChatMessage(string message) => Send(message);

        /// <summary>Sends the message to everyone in the room, to be translated for each.</summary>
        public void SendTranslationController(string message) => Send(message);

        /// <summary>Tells this client a system message of the type, after the delay in seconds.</summary>
        public void SetSpecificTranslationTypeMessage(ChatTranslationType type, float delay, string message) =>
            StartCoroutine(TellAfter(type, delay, message));

        public void OnSpamDetected() =>
            SetSpecificTranslationTypeMessage(ChatTranslationType.SystemMessage, 0f, "You are sending messages too quickly.");

        private void Send(string message)
        {
            if (!PhotonNetwork.InRoom || string.IsNullOrWhiteSpace(message))
                return;
            PhotonNetwork.RaiseEvent(CHAT_MESSAGE_EVENT, new object[] { PhotonNetwork.LocalPlayer.UserId, message },
                new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendReliable);
            // Once sent, the shown chat panels' fields are emptied for the next message.
            foreach (Handlers.CommonHandlers.ChatPanelHandler panel in FindObjectsOfType<Handlers.CommonHandlers.ChatPanelHandler>())
                panel.FocusInputField(string.Empty);
        }

        private void OnEvent(EventData data)
        {
            if (data.Code != CHAT_MESSAGE_EVENT || data.CustomData is not object[] content || content.Length < 2)
                return;
            PlayableEntity.PlayableEntities.TryGetValue(content[0] as string ?? string.Empty, out PlayableEntity sender);
            MessageCount++;
            // While the player has the chat censored, a message is shown with its blocked words starred.
            string message = content[1] as string ?? string.Empty;
            if (Handlers.CommonHandlers.ClientSettings.CensorChat)
                message = ProfanityHandler.Instance.CensorMessageIfContainsBlockedWord(message);
            Debug.Log($"[CHAT] {content[0]}: {message}");
            OnReceivedController?.Invoke(sender, message, sender != null && sender.IsGhost, sender != null && sender.IsSpectator, ChatTranslationType.Success);
        }

        private IEnumerator TellAfter(ChatTranslationType type, float delay, string message)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
            MessageCount++;
            OnReceivedController?.Invoke(null, message, false, false, type);
        }
    }
}
