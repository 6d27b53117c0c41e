using GameAnalyticsSDK;

namespace Handlers.TelevisionHandlers
{
    /// <summary>Records what the player does in the television's windows (the NPC chats) for the analytics.</summary>
    public static class TelevisionWindowTracker
    {
        public static void NpcChatOpened(string npcId) => GameAnalytics.NewDesignEvent("NPC Chat:Opened", npcId ?? string.Empty);

        public static void NpcChatInteraction(string interaction) => GameAnalytics.NewDesignEvent("NPC Chat:Interactions:" + interaction);
    }
}
