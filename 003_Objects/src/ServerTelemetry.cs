using System.Collections.Generic;

/// <summary>The telemetry the game records for its server: purchase impressions of flight passes.</summary>
public static class ServerTelemetry
{
	public const string PURCHASE_IMPRESSION_KEY = "purchase_impression";

	/// <summary>A recorded event: the channel, its key, the item and store id, and how it ended.</summary>
	public class TelemetryEvent
	{
		public string communicationType;
		public string key;
		public string item;
		public string storeId;
		public string result;
	}

	public static readonly List<TelemetryEvent> Events = new List<TelemetryEvent>();

	public static void TriggerPurchaseFlightPassTelemetry(string communicationType, string key, string item, string storeId, string result)
	{
		Events.Add(new TelemetryEvent { communicationType = communicationType, key = key, item = item, storeId = storeId, result = result });
	}
}
