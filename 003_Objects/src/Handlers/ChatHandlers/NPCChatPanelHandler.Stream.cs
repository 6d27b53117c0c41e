using UnityEngine;

namespace Handlers.ChatHandlers
{
    /// <summary>The panel as the NPC manager drives it: the NPC it talks for, its state, and what the NPC streams to it.</summary>
    public partial class NPCChatPanelHandler
    {
        /// <summary>The NPC's model the panel was given.</summary>
        private GameObject npcModel;

        public NPC GetModel() => npc;

        public void SetNPCData(NPC data, GameObject model)
        {
            npc = data;
            npcModel = model;
            if (npcName != null && data != null)
                npcName.text = data.name;
        }

        /// <summary>The NPC's message shows; when it is its last, the conversation can be ended.</summary>
        public void StreamNPCChatMessage(NPC data, bool isLast)
        {
            npc = data;
            InstantiateMessage(data, new Chat { message = data.Message, sender = data.name, messageType = "r", senderId = data.id });
            if (isLast)
                SetCanSendMessage(false, true);
        }

        /// <summary>The chat is ready for the player, or completed (nothing more can be sent).</summary>
        public void SetState(ENPCChatState state) => SetCanSendMessage(state == ENPCChatState.READY, true);

        /// <summary>The panel opens, and the local player talks with its NPC.</summary>
        public void SetActive()
        {
            ClientSend.LocalPlayer.FollowingPlayer = npc != null ? npc.name : null;
            OpenPanel();
        }

        /// <summary>The conversation is over: nothing more can be sent, and the local player stops talking with the NPC.</summary>
        public void EndChat()
        {
            SetCanSendMessage(false, false);
            ClientSend.LocalPlayer.FollowingPlayer = null;
            ClientSend.ReleaseInteraction();
        }

        /// <summary>The player picks the option of the index: it is sent as the player's line.</summary>
        public void ChooseOption(int index)
        {
            if (npc?.Options == null || index < 0 || index >= npc.Options.Length)
                return;
            npcManager?.SendNPCChatMessageEvent(npc.name, npc.Options[index]);
        }

        /// <summary>The NPC took the nickname (and the pronouns of the value).</summary>
        public void CreateNickname(string chosenName, int pronounValue)
        {
            if (pronounsDropdown != null)
                pronounsDropdown.value = pronounValue;
            ShowNicknameResult(true, null);
        }

        /// <summary>The NPC's feedback shows as its message.</summary>
        public void StreamNPCFeedback(string feedback)
        {
            if (npc == null)
                return;
            InstantiateMessage(npc, new Chat { message = feedback, sender = npc.name, messageType = "r", senderId = npc.id });
        }
    }
}
