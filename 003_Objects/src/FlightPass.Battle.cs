using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The pass as the battle pass screens read it: its config and definition, its status, its miles
/// and rewards, what is claimed, its colours and icons, and the yearly versions the player keeps.
/// </summary>
public partial class FlightPass
{
	/// <summary>The pass's colours (hex codes) for its tab.</summary>
	[Serializable]
	public class FlightPassColors
	{
		public string OuterStart;
		public string OuterEnd;
		public string InnerStart;
		public string InnerEnd;
		public string TertiaryStart;
	}

	[NonSerialized]
	private FlightPassConfig config;

	public string bannerTitle;
	public string iconId;
	public string gachaBoxIconId;
	public FlightPassColors Colors = new FlightPassColors();

	/// <summary>The player's versions of a yearly pass, one per year.</summary>
	public List<FlightPass> PlayerCurrentArchivedVersions = new List<FlightPass>();

	/// <summary>Which year's version of a yearly pass this is.</summary>
	public int VersionNumber;

	/// <summary>The config the pass belongs to (its flight config id's).</summary>
	public FlightPassConfig Config
	{
		get => config ??= new FlightPassConfig { Id = flightConfigId };
		set => config = value;
	}

	public FlightPassDefinition Definition => Config.Definition;

	public string Id => id;
	public string PassId => id;
	public string Name => name;
	public string PassName => name;
	public string BannerTitle => bannerTitle;
	public string IconId => iconId;
	public string GachaBoxIconId => gachaBoxIconId;

	public int Miles => miles;
	public int CompletedMiles => miles;

	public long EndTimestamp => endDate;

	/// <summary>Active while miles can still be collected or rewards claimed; archived after.</summary>
	public FlightPassStatus Status => IsValid() ? FlightPassStatus.Active : FlightPassStatus.Archived;

	public bool IsCompleted => claimedAll;

	/// <summary>Whether the premium pass was bought.</summary>
	public bool Purchased => isPremiumFrom.HasValue;

	/// <summary>The store product the pass is bought as.</summary>
	public string StoreId => productId;

	/// <summary>The price as shown, e.g. "4.99".</summary>
	public string Price => (pass_cost / 100m).ToString("0.00");

	public Dictionary<string, FlightPassReward> Rewards => rewards;

	public int StepsInFlightPass => rewards != null ? rewards.Count : 0;

	/// <summary>The steps (reward keys) already claimed.</summary>
	public List<int> GachaBoxClaims =>
		(claimedRewardKeys ?? new string[0]).Select(key => int.TryParse(key, out int step) ? step : -1).Where(step => step >= 0).ToList();

	/// <summary>The player's version at the index (setting one past the last adds it).</summary>
	public FlightPass this[int index]
	{
		get => PlayerCurrentArchivedVersions[index];
		set
		{
			if (index == PlayerCurrentArchivedVersions.Count)
				PlayerCurrentArchivedVersions.Add(value);
			else
				PlayerCurrentArchivedVersions[index] = value;
		}
	}
}
