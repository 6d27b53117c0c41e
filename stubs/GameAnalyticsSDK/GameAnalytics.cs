// Stand-in for the GameAnalytics SDK: the analytics service is not rebuilt; events are dropped.
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName) { }
        public static void NewDesignEvent(string eventName, float eventValue) { }
        public static void NewDesignEvent(string eventName, string eventValue) { }
        public static void NewDesignEvent(string eventName, System.Collections.Generic.IDictionary<string, object> customFields) { }
        public static void NewErrorEvent(GAErrorSeverity severity, string message) { }
    }
}
