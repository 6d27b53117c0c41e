using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Photon.Pun;
using PlayFab;
using UnityEngine.InputSystem;

/// <summary>The player's lobby data: the flight points collected today, and when that count resets (UTC).</summary>
public class PlayerLobbyInfo
{
	public long DailyCollectedPoints;

	public string DailyCollectedPointsReset;
}

/// <summary>
/// The player's flight passes: those running and those archived (by config id), the game's passes,
/// the auto claims of the current pass, and the flight points a day may bring.
/// </summary>
public class PlayerFlightData
{
	public FlightPassCurrentAutoClaims FlightPassCurrentAutoClaims = new FlightPassCurrentAutoClaims();

	public Dictionary<string, FlightPass> Flights = new Dictionary<string, FlightPass>();

	public Dictionary<string, FlightPass> ArchivedFlightPass = new Dictionary<string, FlightPass>();

	public FlightPassConfigGlobal FlightPassConfigGlobal = new FlightPassConfigGlobal();

	public double DailyFlightPoints = DefinitionValueLimits.DAILY_FLIGHT_POINTS_LIMIT;
}

/// <summary>The player's cosmetics: the reward items equipped, by category and step.</summary>
public class PlayerCosmetics
{
	public readonly HashSet<string> Equipped = new HashSet<string>();

	public bool GetEquipped(string category, int step) => Equipped.Contains(category + ":" + step);
}

public partial class PlayerInventory
{
	public readonly PlayerCosmetics PlayerCosmetics = new PlayerCosmetics();
}

/// <summary>The player's gamepad input actions, by name.</summary>
public class GamepadInputs
{
	/// <summary>The input action of the name; a new, unbound one when the game's actions have none.</summary>
	public InputAction GetInput(string name) =>
		InputSystem.actions?.FindAction(name) ?? new InputAction(name);
}

/// <summary>The player's object: its alias, its flight passes, its inventory, its gamepad inputs, and the battle points it collected.</summary>
public class FlightPlayerObject
{
	public readonly PlayerFlightData PlayerFlight = new PlayerFlightData();

	public readonly PlayerInventory PlayerInventory = new PlayerInventory();

	public readonly GamepadInputs GamepadInputs = new GamepadInputs();

	public long CollectedBPoints { get; private set; }

	public string Alias => PhotonNetwork.NickName;

	/// <summary>Adds battle points claimed from the pass of the auto claims given.</summary>
	public void AddCollectedBPoints(int points, FlightPassCurrentAutoClaims autoClaims)
	{
		CollectedBPoints += points;
	}
}

/// <summary>
/// The local player's account as the battle pass reads it: its ids and currencies, its lobby data,
/// the dates it reads, and its flight passes (fetched from the player's saved passes, claimed and
/// auto claimed here).
/// </summary>
public class FlightPlayer
{
	/// <summary>How long the fetched flight data counts as fresh.</summary>
	public static readonly TimeSpan FLIGHT_DATA_LIFETIME = TimeSpan.FromMinutes(5);

	public readonly FlightPlayerObject PlayerObject = new FlightPlayerObject();

	public readonly PlayerLobbyInfo LobbyInfo = new PlayerLobbyInfo();

	private DateTime lastFlightFetch = DateTime.MinValue;

	/// <summary>Whether the flight data is older than its lifetime (set by CheckFlightGlobalDataTime).</summary>
	public bool FlightDataOutdated { get; private set; } = true;

	/// <summary>The purchase data sent with the last auto claim.</summary>
	public string LastAutoClaimArgs { get; private set; }

	public string PlayFabID => PlayFabClientAPI.LoggedInPlayFabId;

	public int Shards => (int)ClawMachine.CurrencyManager.instance.GetBalance("shards");

	public int Infrequent => (int)ClawMachine.CurrencyManager.instance.GetBalance("infrequent");

	public FlightPlayerObject GetPlayerObject() => PlayerObject;

	public DateTime NowUTCDateTime() => DateTimeOffset.FromUnixTimeSeconds(EstimatedServerTime.UTCNow()).UtcDateTime;

	public bool TryParseAsUTC(string time, out DateTime parsed) =>
		DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed);

	/// <summary>Whether the time (seconds since 1970) is a date.</summary>
	public bool TryParseAsUTC(long unixTime) =>
		unixTime > 0 && unixTime <= DateTimeOffset.MaxValue.ToUnixTimeSeconds();

	public DateTime LocalDateTimeFromUTCDateTime(long unixTime) => DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;

	public void CheckFlightGlobalDataTime()
	{
		FlightDataOutdated = DateTime.UtcNow - lastFlightFetch > FLIGHT_DATA_LIFETIME;
	}

	/// <summary>
	/// Reads the player's saved passes: the running ones become the player's flights (the first is
	/// the current one), the others are archived under their config id.
	/// </summary>
	public IEnumerator C_FetchFlightGlobalData()
	{
		PlayerFlightData flight = PlayerObject.PlayerFlight;
		FlightPassConfigGlobal global = flight.FlightPassConfigGlobal;
		flight.Flights.Clear();
		flight.ArchivedFlightPass.Clear();
		global.OnGoingFlights.Clear();
		global.ArchivedFlights.Clear();
		foreach (FlightPass pass in PlayerDataManager.playerData.flightPass.Values)
		{
			if (pass == null || string.IsNullOrEmpty(pass.id))
				continue;
			if (pass.Status == FlightPassStatus.Active)
			{
				flight.Flights[pass.id] = pass;
				global.OnGoingFlights[pass.id] = pass;
			}
			else
			{
				flight.ArchivedFlightPass[pass.Config.Id ?? pass.id] = pass;
				global.ArchivedFlights[pass.id] = pass;
			}
		}
		global.CurrentFlight = global.OnGoingFlights.Values.FirstOrDefault() ?? global.CurrentFlight;
		lastFlightFetch = DateTime.UtcNow;
		FlightDataOutdated = false;
		yield return null;
	}

	/// <summary>Claims the current pass's reward of the key, when the pass reached it and it is not claimed yet.</summary>
	public Task<FlightClaimRewardResult> GetFlightClaimReward(string rewardId)
	{
		FlightClaimRewardResult result = new FlightClaimRewardResult { Status = FlightClaimRewardResult.FAILED };
		FlightPass pass = PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
		if (pass != null && pass.rewards != null && rewardId != null && pass.rewards.TryGetValue(rewardId, out FlightPassReward reward)
			&& !(pass.claimedRewardKeys ?? new string[0]).Contains(rewardId) && reward.CanClaimReward(pass.IsPremiumValid(), pass.miles))
		{
			pass.SetRewardsAsClaimed(new List<string> { rewardId });
			PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.Rewards[rewardId] = reward;
			result.Status = FlightClaimRewardResult.CLAIMED;
			result.Definition = reward.RewardDefinition;
			result.Target = reward.RewardDefinition.Target;
		}
		return Task.FromResult(result);
	}

	/// <summary>
	/// The pass was bought: it becomes premium, every reward it reached and did not claim is claimed,
	/// and the auto claims follow it.
	/// </summary>
	public FlightAutoClaimResult GetFlightReceiveAutoClaimRewards(string passId, string args)
	{
		LastAutoClaimArgs = args;
		FlightPassCurrentAutoClaims autoClaims = PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims;
		FlightAutoClaimResult result = new FlightAutoClaimResult { PlayerCurrentAutoClaims = autoClaims };
		if (passId == null || !PlayerObject.PlayerFlight.Flights.TryGetValue(passId, out FlightPass pass) || pass.rewards == null)
			return result;
		pass.isPremiumFrom ??= EstimatedServerTime.UTCNow();
		string[] claimed = pass.claimedRewardKeys ?? new string[0];
		foreach (KeyValuePair<string, FlightPassReward> reward in pass.rewards)
		{
			if (!claimed.Contains(reward.Key) && reward.Value.CanClaimReward(true, pass.miles))
				result.Rewards[reward.Key] = reward.Value;
		}
		pass.SetRewardsAsClaimed(result.Rewards.Keys.ToList());
		autoClaims.Id = passId;
		autoClaims.PayLevel = 1;
		foreach (KeyValuePair<string, FlightPassReward> reward in result.Rewards)
		{
			autoClaims.Rewards[reward.Key] = reward.Value;
			if (reward.Value.isPremium)
				autoClaims.PremiumStep++;
			else
				autoClaims.FreeStep++;
		}
		autoClaims.Level = (int)(autoClaims.FreeStep + autoClaims.PremiumStep);
		return result;
	}
}
