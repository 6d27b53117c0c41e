using UnityEngine;

/// <summary>
/// The player's cloud data kept on this device while offline (in the player's preferences): the ads
/// watched today for mystery rewards, and whether the mystery offers show.
/// </summary>
public static class OfflineCloudPlayerDataHandler
{
	private const string AD_COUNT_KEY = "cloud_ad_count";
	private const string AD_DAY_KEY = "cloud_ad_day";
	private const string SHOW_MYSTERY_KEY = "cloud_show_mystery";

	private static string Today => System.DateTime.UtcNow.ToString("yyyyMMdd");

	/// <summary>The ads watched today (0 on a new day).</summary>
	public static int AdCount => PlayerPrefs.GetString(AD_DAY_KEY, string.Empty) == Today ? PlayerPrefs.GetInt(AD_COUNT_KEY, 0) : 0;

	/// <summary>What the last ad was watched for.</summary>
	public static LocalCloudPlayerDataHandler.RewardMysteryContext LastAdContext { get; private set; }

	public static bool ShowMysteryStatus => PlayerPrefs.GetInt(SHOW_MYSTERY_KEY, 1) == 1;

	public static void IncreaseAdCount(LocalCloudPlayerDataHandler.RewardMysteryContext context)
	{
		LastAdContext = context;
		SetAdCount(AdCount + 1);
	}

	public static void SetAdCount(int count)
	{
		PlayerPrefs.SetString(AD_DAY_KEY, Today);
		PlayerPrefs.SetInt(AD_COUNT_KEY, count);
		PlayerPrefs.Save();
	}

	public static void SetShowMysteryStatus(bool show)
	{
		PlayerPrefs.SetInt(SHOW_MYSTERY_KEY, show ? 1 : 0);
		PlayerPrefs.Save();
	}
}
