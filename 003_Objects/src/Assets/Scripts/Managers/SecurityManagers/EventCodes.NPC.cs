/*
 * Adds six consecutive byte event codes, 180 to 185, to the partial EventCodes class; none may
 * collide with a code declared in its other parts.
 */
namespace Assets.Scripts.Managers.SecurityManagers
{
    /// <summary>The NPC chats' events.</summary>
    public static partial class EventCodes
    {
        public const byte EnableNPCs = 180;
        public const byte NPCBubbleMessage = 181;
        public const byte NPCSendMessage = 182;
        public const byte NPCChatState = 183;
        public const byte NPCCreateNickname = 184;
        public const byte NPCFeedback = 185;
    }
}
