using GameAnalyticsSDK;

namespace Handlers.GameHandlers
{
    public partial class AnalyticsHandler
    {
        /// <summary>The player bought early access: what it gave, as design events.</summary>
        public static void LogEarlyAccessEvent(int coins, int gems)
        {
            GameAnalytics.NewDesignEvent("Purchase:EarlyAccess:Coins", coins);
            GameAnalytics.NewDesignEvent("Purchase:EarlyAccess:Gems", gems);
        }

        /// <summary>The player bought a battle pass (at a level; -1 when bought with early access).</summary>
        public static void LogBattlePassPurchaseEvent(string battlePassId, int level) =>
            GameAnalytics.NewDesignEvent($"Purchase:BattlePass:{battlePassId}", level);
    }
}
