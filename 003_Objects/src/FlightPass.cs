using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;
using UnityEngine;

[Serializable]
public partial class FlightPass
{
	public string id; // Unique ID of the Flight Pass.
	public string flightConfigId; // This will point to the "Flight Pass" feature configuration.
	public string name; // Name of the Flight Pass.
	public string typeId; // Free or premium
	public string priceTierId; // Depending on the type. Price of bundle
	public Int64 startDate; // The start date of the Flight Pass.
	public Int64 endDate; // The end date of the Flight Pass.
	public Int64? isPremiumFrom; // Indicates the point at which the Flight Pass became premium.
	public string bannerUrl; // The URL to the Flight Pass banner image.
	public string bannerHash; // Asset Hash for banner for S3 checking.
	public SpriteAssetDownloadable bannerAsset; // Asset for banner for S3 checking.
	public string iconUrl; // The URL to the Flight Pass icon.
	public string iconHash; // Asset Hash for icon for S3 checking.
	public SpriteAssetDownloadable iconAsset; // Asset for icon for S3 checking.
	public FlightPassStyle styles; // Style-related attributes.
	public PriceInfo priceInfo;
	public Dictionary<string, FlightPassReward> rewards; // List of free rewards (per flight pass config) plus premium rewards if isPremiumFrom != null
	public string[] claimedRewardKeys; // List of claimed reward keys.
	public bool claimedAll; // True if all rewards are claimed
	public int miles; // Current miles count for this flight pass.
	public bool downloadable; // used to know if it is available for download or not
	public bool isActive; // used to know if it active for user or not

	public bool IsPremiumValid()
	{
		if (string.IsNullOrEmpty(typeId))
		{
			return false;
		}

		// Make sure the data exists
		if (PlayerDataManager.playerData.flightPass.ContainsKey(typeId))
		{
			FlightPass data = PlayerDataManager.playerData.flightPass[typeId];

			if (data.downloadable)
			{
				// Only downloadable passes are checked against the manager's end date; a
				// non-downloadable pass that is stored stays premium-valid regardless of time.
				if (EstimatedServerTime.UTCNow() > FlightPassManager.FlightPassEndDate(this))
				{
					// The flight pass is not valid. Return false
					return false;
				}
			}
		}
		else
		{
			return false;
		}

		// All good!
		return true;
	}


	public bool IsValid()
	{
		// endDate ends mile collection; the manager's end date gives a later claiming window in
		// which the pass still counts as valid.
		if (EstimatedServerTime.UTCNow() < endDate)
		{
			// Valid since it has not ended. Return true
			return true;
		}

        // If it is in claiming rewards mode
        if (EstimatedServerTime.UTCNow() < FlightPassManager.FlightPassEndDate(this))
        {
            // Still in claiming rewards mode. Return true
            return true;
        }

        // The flight pass is not valid. Return false
        return false;
    }

	public bool IsFinishedCollectingPoints() {

		// Make sure the data exists
		if (!PlayerDataManager.playerData.flightPass.ContainsKey(typeId)) {

			// Timer not active. Return false
			return false;
		}

		FlightPass data = PlayerDataManager.playerData.flightPass[typeId];
		// Downloadable passes finish at the manager's end date, others at endDate.
		if (data.downloadable) {

			if (EstimatedServerTime.UTCNow() > FlightPassManager.FlightPassEndDate(this)) {

				return true;
			}

		}
		else {
			if (EstimatedServerTime.UTCNow() > endDate) {

				return true;
			}
		}
		return false;
	}

	public bool HasIcon()
	{
		return !string.IsNullOrEmpty(iconUrl);
	}

	public bool HasBanner()
	{
		return !string.IsNullOrEmpty(bannerUrl);
	}

	public bool HasItemToClaim()
	{

		// Check time on last completed flight pass
		long timeToCheck = PlayerDataManager.playerData.GetLastCompletedFlightPassEndDate();
		if (PlayerDataManager.playerData.flightPass.ContainsKey(typeId)) {
			FlightPass pass = PlayerDataManager.playerData.flightPass[typeId];
			if (pass.downloadable) {
				timeToCheck = FlightPassManager.FlightPassEndDate(pass);
			}
		}

		// After the claim window nothing can be claimed, even if unclaimed rewards remain.
		if (EstimatedServerTime.UTCNow() > timeToCheck)
		{
			return false;
		}

		foreach (KeyValuePair<string, FlightPassReward>  reward in rewards)
		{

			// Only check un-claimed rewards
			if (Array.Exists(claimedRewardKeys, element => element == reward.Key)) {
				continue;
			}

			// IsPremiumValid() is evaluated again for every unclaimed reward; it reads the
			// player's stored pass for typeId, not this instance, so the premium check follows
			// that stored copy.
			if (reward.Value.CanClaimReward(this.IsPremiumValid(), this.miles))
			{
				return true;
			}
		}

		return false;
	}

	public int GetCurrentStep()
	{
		// int.MinValue marks "nothing claimable yet"; a real requiredMiles then replaces it
		// through Math.Max.
		int step = int.MinValue;
		int currentMiles = miles;

		if (rewards.Count <= 0)
		{
			return 0;
		}

		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			if (reward.Value.CanClaimReward(this.IsPremiumValid(), currentMiles))
			{
				step = Math.Max(step, reward.Value.requiredMiles);
			}
		}

		// No claimable reward was found
		if (step == int.MinValue)
		{
			// With nothing claimable, the step falls back to the highest tier, so the UI points at
			// the last reward.
			step = GetMaxStepMiles();
		}

		// Find the step in the rewards array and return the index
		int j = 0;
		// The index follows dictionary enumeration order, so steps only line up with miles when
		// rewards were inserted in ascending requiredMiles; the first reward with a matching
		// requiredMiles wins.
		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			if (step == reward.Value.requiredMiles)
			{
				return j;
			}

			++j;
		}

		return 0;
	}

	public int GetMaxSteps()
	{
		return rewards.Count;
	}

	public int GetMaxStepMiles()
	{
		// Returns int.MinValue when rewards is empty.
		int maxMiles = int.MinValue;
		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			maxMiles = Math.Max(maxMiles, reward.Value.requiredMiles);
		}

		return maxMiles;
	}

	public int GetStepByMiles(int miles)
	{
		int requiredMiles = GetMaxStepMiles();

		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			// Picks the first tier, in enumeration order, whose requiredMiles is at least the
			// given miles; past the last tier it keeps the highest tier's miles.
			if (miles <= reward.Value.requiredMiles)
			{
				requiredMiles = reward.Value.requiredMiles;
				break;
			}
		}

		// Find the step in the rewards array and return the index
		int j = 0;
		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			if (requiredMiles == reward.Value.requiredMiles)
			{
				return j;
			}

			++j;
		}

		return 0;
	}

	public bool TryGetRewardByStep(int step, out FlightPassReward passReward)
	{
		passReward = null;

		int i = 0;
		foreach (KeyValuePair<string, FlightPassReward> reward in rewards)
		{
			// Step numbers are positions in enumeration order, the same indexing GetCurrentStep
			// and GetStepByMiles return.
			if (step == i)
			{
				passReward = reward.Value;
				return true;
			}

			++i;
		}

		return false;
	}

	public void SetRewardsAsClaimed(List<string> rewardKeys)
	{
		foreach (string reward in rewardKeys)
		{
			// The list is rebuilt from claimedRewardKeys on each key, so earlier additions in this
			// loop are seen and a key given twice is added once; keys not in rewards are ignored.
			List<string> tempList = new List<string>(this.claimedRewardKeys);
			bool isActualReward = rewards.TryGetValue(reward, out FlightPassReward passReward);
			if (!tempList.Contains(reward) && isActualReward)
			{
				tempList.Add(reward);
				this.claimedRewardKeys = tempList.ToArray();
			}
		}

		// Saves even when no key was added, including for an empty list.
		PlayerDataManager.SaveData();
	}

	public void AddNewMiles(int newMiles)
	{
		this.miles += newMiles;
		PlayerDataManager.SaveData();
	}
}

[Serializable]
public partial class FlightPassReward {
	public LoginBonusDeposit currency;
	public bool isPremium;
	public int requiredMiles;
	public string unlockableId;

	public bool CanClaimReward(bool isPassPremium, int currentMiles) {
		// A premium reward needs a premium-valid pass; a free reward needs only the miles, e.g.
		// 120 miles claims a free 100-mile reward but not a premium one.
		return currentMiles >= this.requiredMiles && !(this.isPremium && !isPassPremium);
	}
}

[Serializable]
public class FlightPassResponse : BackendResponse
{
	public FlightPassBody body;
}

[Serializable]
public class FlightPassBody
{
	public FlightPassConfig playerFlights;
}

[Serializable]
public class FlightPassRewardResponse : BackendResponse
{
	public FlightPassClaimRewardBody body;
}

[Serializable]
public class FlightPassClaimRewardBody
{
	public FlightPassGrant grantResult;
	// Was there any deposit added in the process?
	public bool depositAdded;
	// Was there any reward added in the process?
	public bool unlockableAdded;
}

[Serializable]
public class FlightPassGrant
{
	// Is the user able to add rewards? This is a flag that tells if they are able to add rewards. If this flag comes as false, the user should not receive any of the rewards defined above.
	public bool canAddRewards;
	// What rewards to grant.
	public FlightPassGrantDeposit[] unlockablesToAdd;
	// What deposits were granted
	public FlightPassGrantDeposit[] depositsToAdd;
	// Will the user get a new reward after the rewards are granted?
	public bool claimedAll;
}

[Serializable]
public class FlightPassGrantDeposit
{
	public string rewardKey;
	public LoginBonusDeposit deposit;
	public string unlockableId;
}

[Serializable]
public class FlightPassStyle
{
	public string primaryColor; // Hex value.
	public string secondaryColor; // Hex value.
	public Color convertedPrimaryColor; // Color to be passed to the UI on the client-side.
	public Color convertedSecondaryColor; // Color to be passed to the UI on the client-side.

	public void ConvertColors()
	{
		// A failed parse leaves the colour at its default, with no fallback.
		ColorUtility.TryParseHtmlString(primaryColor, out convertedPrimaryColor);
		ColorUtility.TryParseHtmlString(secondaryColor, out convertedSecondaryColor);
	}
}
