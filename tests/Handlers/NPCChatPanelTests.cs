/*
 * Drives an NPC manager through its chat event handler. The constructor enables one NPC named Gus
 * from a JSON list, which puts one chat panel under the chat parent, and the tests then send
 * messages to that panel or close it. The prefabs are built by hand with every part the panel and
 * message rows read. The shared gradient material is set in the constructor and cleared in
 * Dispose.
 */
using System;
using Assets.Scripts.Managers.SecurityManagers;
using Handlers.ChatHandlers;
using Handlers.GameHandlers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class NPCChatPanelTests : IDisposable
    {
        private readonly NPCManager manager;
        private readonly Transform chats;

        /// <summary>The NPC manager with its NPC and chat panel prefabs (the panel with its messages list, input and buttons).</summary>
        public NPCChatPanelTests()
        {
            var assets = Frames.Inactive("assets");
            var npcPrefab = new GameObject("npc prefab").AddComponent<NPCHandler>();
            npcPrefab.transform.SetParent(assets.transform);
            npcPrefab.movementHandler = npcPrefab.gameObject.AddComponent<NPCMovementHandler>();
            var panel = UIParts.Prefab<NPCChatPanelHandler>("npc chat prefab");
            panel.transform.SetParent(assets.transform);
            panel.gameObject.SetActive(true);
            var message = UIParts.Prefab<NPCMessageHandler>("npc message prefab");
            message.gameObject.AddComponent<VerticalLayoutGroup>();
            message.backgroundColors = new[] { Color.white };
            // Each of these parts is given its own image object, so the message prefab has an
            // image for every named part.
            foreach (var part in new[] { "icon", "hat", "eyes", "clothes", "background" })
                Fields.Set(message, part, new GameObject(part, typeof(RectTransform), typeof(ProceduralImage)).GetComponent<ProceduralImage>());
            global::Objects.UnlockableHelper.Instance.unlockableMaterials.npc_gradient = new Material(Shader.Find("UI/Default"));
            var bubble = new GameObject("bubble", typeof(RectTransform), typeof(HorizontalLayoutGroup));
            new GameObject("bullet", typeof(RectTransform), typeof(Image)).transform.SetParent(bubble.transform);
            bubble.transform.SetParent(message.transform);
            // The bubble, holding one bullet image, becomes the message's first child.
            bubble.transform.SetAsFirstSibling();
            panel.messageFlippedPrefab = message.gameObject;
            manager = Frames.Inactive("npcs").AddComponent<NPCManager>();
            Fields.Set(manager, "npcPrefab", npcPrefab);
            Fields.Set(manager, "npcChatPrefab", panel);
            Fields.Set(manager, "npcParent", new GameObject("npc parent").transform);
            Fields.Set(manager, "npcChatParent", chats = new GameObject("chat parent").transform);
            manager.gameObject.SetActive(true);
            // The payload is the event code followed by JSON naming one NPC, so after this call
            // the chat parent holds exactly one panel.
            manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.EnableNPCs, "{\"npc\":[{\"name\":\"Gus\"}]}" });
        }

        public void Dispose() => global::Objects.UnlockableHelper.Instance.unlockableMaterials.npc_gradient = null;

        /// <summary>
        /// This always reads child 0 of the chat parent, so it relies on the single panel made in
        /// the constructor.
        /// </summary>
        private NPCChatPanelHandler Chat => chats.GetChild(0).GetComponent<NPCChatPanelHandler>();

        [Fact]
        public void AnNPCsLineShowsInItsChatAndItsLastLineEndsThePlayersTurn()
        {
            // This message carries options. Exactly one message row must appear, active and
            // holding the text.
            manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.NPCSendMessage, new NPC { name = "Gus", Message = "Pick one", Options = new[] { "A", "B" } } });

            Assert.Equal(1, Chat.messagesHolder.childCount);
            Assert.Equal("Pick one", Chat.messagesHolder.GetChild(0).GetComponent<NPCMessageHandler>().message);
            Assert.True(Chat.messagesHolder.GetChild(0).gameObject.activeSelf);

            // Read-only is cleared by hand first, so the assertion after the next message shows
            // that the message itself set it again.
            Chat.messageToSend.readOnly = false;
            // This message has no options, so it ends the player's turn. The input becomes
            // read-only and the send button stops being interactable.
            manager.OnNPCChatEventReceived(new object[] { (int)EventCodes.NPCSendMessage, new NPC { name = "Gus", Message = "Bye" } });

            Assert.Equal(2, Chat.messagesHolder.childCount);
            Assert.True(Chat.messageToSend.readOnly);
            Assert.False(((Button)Fields.Get(Chat, "buttonObj")).interactable);
        }

        [Fact]
        public void ThePanelStaysOpenWhileTheNPCStillOwesAReply()
        {
            // The flag marks the NPC as still owing a reply, and with it set ClosePanel must leave
            // the panel active.
            Chat.GetModel().encounteredChat.waitingResponse = true;

            Chat.ClosePanel();

            Assert.True(Chat.gameObject.activeSelf);
        }
    }
}
