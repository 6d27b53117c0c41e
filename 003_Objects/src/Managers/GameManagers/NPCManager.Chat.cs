using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.ChatHandlers;

namespace Managers.GameManagers
{
    /// <summary>The dialog of an NPC shown on the screen; EndDialog closes it.</summary>
    public class NPCDialog
    {
        public bool IsOpen { get; private set; }

        public event Action OnDialogEnded;

        public void StartDialog() => IsOpen = true;

        public void EndDialog()
        {
            IsOpen = false;
            OnDialogEnded?.Invoke();
        }
    }

    /// <summary>
    /// The NPC chats: the NPCs by id, the chats the player had with them (kept on this client)
    /// and the requests of the chat panels.
    /// </summary>
    public partial class NPCManager
    {
        /// <summary>The messages of each chat, by NPC id, the latest first.</summary>
        private static readonly Dictionary<string, List<Chat>> chatLogs = new Dictionary<string, List<Chat>>();

        /// <summary>The feedback the player sent.</summary>
        public static readonly List<Feedback> SentFeedback = new List<Feedback>();

        public readonly NPCDialog dialog = new NPCDialog();

        /// <summary>The spawned NPC of the id (null when none is).</summary>
        public static NPC GetNPCById(string npcId) =>
            HasInstance && npcId != null ? Instance.npcs.Values.FirstOrDefault(npc => npc != null && npc.id == npcId) : null;

        /// <summary>
        /// Whether the player has a chat with the NPC: messages exchanged, or (with
        /// countFirstEncounter) at least the NPC's first message.
        /// </summary>
        public static bool UserHasChat(NPC npc, bool countFirstEncounter) =>
            npc != null && ((chatLogs.TryGetValue(npc.id, out List<Chat> log) && log.Count > 0) ||
                            (countFirstEncounter && npc.encounteredChat.initialMessageReceived));

        public static bool IsTutorialNPC(NPC npc) => npc != null && npc.isTutorialNPC;

        /// <summary>
        /// A request of a chat panel, answered on this client: "r" loads the chat's messages
        /// into the player's searched messages, "s" adds the player's message, a feedback request
        /// keeps the feedback, and a message of no type sets the player's nickname. Empty text is
        /// answered with ERROR_EMPTY, a nickname that is the NPC's name with ERROR_OWNER.
        /// </summary>
        public void SendMessage(string npcId, Chat chat, Action<MessagesResponse> onResponse, Action<Exception> onError)
        {
            MessagesResponse response;
            try
            {
                response = Answer(npcId ?? string.Empty, chat ?? new Chat());
            }
            catch (Exception error)
            {
                onError?.Invoke(error);
                return;
            }
            onResponse?.Invoke(response);
        }

        private static MessagesResponse Answer(string npcId, Chat chat)
        {
            if (!chatLogs.TryGetValue(npcId, out List<Chat> log))
                chatLogs[npcId] = log = new List<Chat>();
            ChatUserInfo user = UserDataHandler.UserInfo;
            switch (chat.messageType)
            {
                case "r":
                    user.searchedChatMessages = new List<Chat>(log);
                    return Success();
                case "s":
                    if (string.IsNullOrEmpty(chat.message))
                        return Failure("ERROR_EMPTY");
                    chat.senderId = user.userId;
                    chat.chatId = user.chatId;
                    log.Insert(0, chat);
                    return Success();
                case nameof(ChatMessageType.SendFeedbackRequest):
                    if (chat.feedback == null || string.IsNullOrWhiteSpace(chat.feedback.feedbackMessage))
                        return Failure("ERROR_EMPTY");
                    SentFeedback.Add(chat.feedback);
                    return Success();
                case null:
                case "":
                    if (string.IsNullOrWhiteSpace(chat.message))
                        return Failure("ERROR_EMPTY");
                    NPC npc = GetNPCById(npcId);
                    if (npc != null && string.Equals(npc.name, chat.message.Trim(), StringComparison.OrdinalIgnoreCase))
                        return Failure("ERROR_OWNER");
                    user.nickname = chat.message.Trim();
                    return Success();
                default:
                    log.Insert(0, chat);
                    return Success();
            }
        }

        private static MessagesResponse Success() => new MessagesResponse { success = true };

        private static MessagesResponse Failure(string error) => new MessagesResponse { success = false, error = error };
    }
}
