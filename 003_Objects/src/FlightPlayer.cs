using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Functions;
using Newtonsoft.Json.Linq;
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
		// The pass the backend's config selects (the player's choice while it runs, else its first active pass).
		global.CurrentFlight = FlightConfig != null && FlightConfig.TryGetSelectedValidFlightPass(out FlightPass selected) && global.OnGoingFlights.ContainsKey(selected.id)
			? global.OnGoingFlights[selected.id]
			: global.OnGoingFlights.Values.FirstOrDefault() ?? global.CurrentFlight;
		if (global.CurrentFlight != null && flight.FlightPassCurrentAutoClaims.Id != global.CurrentFlight.id)
			flight.FlightPassCurrentAutoClaims = new FlightPassCurrentAutoClaims { Id = global.CurrentFlight.id };
		lastFlightFetch = DateTime.UtcNow;
		FlightDataOutdated = false;
		yield return null;
	}

	/// <summary>
	/// Claims the current pass's reward of the key on the backend (the Functions' claimFlightPassReward): granted, its
	/// deposits and unlockables are collected in the auto claims and the reward is claimed here too; a reward the pass
	/// did not reach, or claimed already, is refused (FAILED).
	/// </summary>
	public async Task<FlightClaimRewardResult> GetFlightClaimReward(string rewardId)
	{
		FlightClaimRewardResult result = new FlightClaimRewardResult { Status = FlightClaimRewardResult.FAILED };
		FlightPass pass = PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
		if (pass == null || pass.rewards == null || rewardId == null || !pass.rewards.TryGetValue(rewardId, out FlightPassReward reward))
			return result;
		FlightPassGrant grant;
		try
		{
			HttpsCallableResult answer = await FirebaseFunctions.DefaultInstance.GetHttpsCallable("claimFlightPassReward")
				.CallAsync(new Dictionary<string, object> { { "passId", pass.id }, { "rewardKey", rewardId } });
			grant = JToken.FromObject(answer.Data).ToObject<FlightPassClaimRewardBody>().grantResult;
		}
		catch (Exception exception)
		{
			UnityEngine.Debug.LogWarning($"[FlightPass] The claim of {rewardId} failed: {exception.Message}");
			return result;
		}
		if (grant == null || !grant.canAddRewards)
			return result;
		FlightPassCurrentAutoClaims autoClaims = PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims;
		foreach (FlightPassGrantDeposit deposit in grant.depositsToAdd ?? new FlightPassGrantDeposit[0])
			autoClaims.AddDeposit(deposit.deposit.currencyType, deposit.deposit.value);
		foreach (FlightPassGrantDeposit unlockable in grant.unlockablesToAdd ?? new FlightPassGrantDeposit[0])
			autoClaims.AddUnlockable(unlockable.unlockableId);
		pass.SetRewardsAsClaimed(new List<string> { rewardId });
		pass.claimedAll = grant.claimedAll;
		autoClaims.Rewards[rewardId] = reward;
		result.Status = FlightClaimRewardResult.CLAIMED;
		result.Definition = reward.RewardDefinition;
		result.Target = reward.RewardDefinition.Target;
		UnityEngine.Debug.Log($"[FlightPass] {pass.name}: reward {rewardId} claimed" + string.Concat((grant.depositsToAdd ?? new FlightPassGrantDeposit[0]).Select(d => $", +{d.deposit.value} {d.deposit.currencyType}")));
		return result;
	}

	/// <summary>The player's flight passes as the backend last sent them (getFlightPasses); null before.</summary>
	public FlightPassConfig FlightConfig { get; private set; }

	/// <summary>
	/// Loads the player's flight passes from the backend (the Functions' getFlightPasses): they become the player's saved
	/// passes, and the player has its flight pass data while one of them runs.
	/// </summary>
	public IEnumerator C_LoadFlightPasses()
	{
		Task<HttpsCallableResult> call = FirebaseFunctions.DefaultInstance.GetHttpsCallable("getFlightPasses").CallAsync(new Dictionary<string, object>());
		yield return new UnityEngine.WaitUntil(() => call.IsCompleted);
		if (call.IsFaulted || call.Result.Data == null)
		{
			UnityEngine.Debug.LogWarning($"[FlightPass] The flight passes were not loaded: {call.Exception?.InnerException?.Message}");
			yield break;
		}
		FlightConfig = JToken.FromObject(call.Result.Data).ToObject<FlightPassesBody>().flights;
		foreach (FlightPass pass in (FlightConfig.onGoingFlights ?? new FlightPass[0]).Concat(FlightConfig.archivedPremiums ?? new FlightPass[0]))
			PlayerDataManager.playerData.flightPass[pass.id] = pass;
		if (FlightConfig.TryGetFirstActiveFlight(out _))
			PlayerDataManager.playerData.FlightPassData ??= new PlayerData.FlightPassProgress();
		yield return C_FetchFlightGlobalData();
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
