/*
 * One part of a partial NPC component. It holds a serialized NPCInfo, an NPC data field, a chat
 * panel handler, and serialized interactable and proximity references. It also has public sprite
 * renderers for body, blink, bits, eyes, clothes and hat.
 */
namespace Handlers.GameHandlers {
    public partial class NPCHandler : UnityEngine.MonoBehaviour {
        [UnityEngine.SerializeField]
        private NPCInfo npcInfo;
        private NPC npcData;
        private Handlers.ChatHandlers.NPCChatPanelHandler chatPanelHandler;
        [UnityEngine.Header("Interactable Objects")]
        [UnityEngine.SerializeField]
        private APIs.DragAndDrop.Interactable interactable;
        [UnityEngine.SerializeField]
        private Handlers.GameHandlers.PlayerHandlers.ProximityHandlers.Proximity proximity;
        [UnityEngine.Header("Player Sprites")]
        public UnityEngine.SpriteRenderer bodySpriteRenderer;
        public UnityEngine.SpriteRenderer blink;
        public UnityEngine.SpriteRenderer bits;
        public UnityEngine.SpriteRenderer eyes;
        public UnityEngine.SpriteRenderer clothes;
        public UnityEngine.SpriteRenderer hat;
        /// <summary>
        /// Public fields, so the Inspector and other scripts can set them directly; they start as
        /// false and 0.
        /// </summary>
        public bool facingRight;
        public int currentPlayerColor;
    }
}
