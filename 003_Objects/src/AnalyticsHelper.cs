using GameAnalyticsSDK;

/// <summary>The shop's analytics events.</summary>
public static class AnalyticsHelper
{
	/// <summary>The design event of a button tapped.</summary>
	public const string ACTION_BUTTON_TAP = "ButtonTap";

	public static void LogButtonClickEvent(string buttonName) => GameAnalytics.NewDesignEvent("ButtonClick:" + buttonName);
}
