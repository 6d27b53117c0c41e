using System.Collections;
using System.Threading.Tasks;
using ClawMachine;
using Objects;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The claw machines' calls to the game's backend: unlocking a machine on the player's plant, and
/// playing one.
/// </summary>
public class GachaMachinesNetworkManager
{
	/// <summary>What unlocking a machine costs the player and brings them.</summary>
	public class UnlockGachaMachineResponse
	{
		public Cost cost;

		/// <summary>
		/// Once the backend's answer is in, takes the cost from the currency and adds the machine's unlockables
		/// to the player's data.
		/// </summary>
		public IEnumerator C_UpdateUnlockablesAndCurrencyAndAns(string machineKey, int numOfUnlockImages, Currency currency, Task ansBackendTask, bool notify)
		{
			while (ansBackendTask != null && !ansBackendTask.IsCompleted)
			{
				yield return null;
			}
			UserGameData data = DataHelper.UserData.userData;
			int amount = this.cost != null ? this.cost.amount : 0;
			if (currency == Currency.SPECIALCURRENCY)
			{
				data.premiumCurrency -= amount;
			}
			else
			{
				data.cash -= amount;
			}
			if (!data.unlockableData.Contains(machineKey))
			{
				data.unlockableData.Add(machineKey);
			}
			if (notify)
			{
				data.evtClawMachinesUpdatedPrizes.Add(machineKey);
			}
		}
	}

	/// <summary>The unlock's answer, and the backend task still finishing the unlock.</summary>
	public class UnlockGachaMachineResult
	{
		public UnlockGachaMachineResponse response;

		public Task ansBackendTask;
	}

	public static GachaMachinesNetworkManager Instance { get; } = new GachaMachinesNetworkManager();

	public async Task<UnlockGachaMachineResult> UnlockGachaMachine(string plant, string machineKey)
	{
		Task<RequestResponse<UnlockGachaMachineResponse>> request = ManagerRestAdapter.ProcessRequest<UnlockGachaMachineResponse>(new RequestData
		{
			endpoint = "gacha/unlock",
			method = UnityWebRequest.kHttpVerbPOST,
			requiresAuth = true,
			body = new { plant, machineKey }
		});
		RequestResponse<UnlockGachaMachineResponse> answer = await request;
		return answer.isFaulted ? null : new UnlockGachaMachineResult { response = answer.Object, ansBackendTask = request };
	}

	/// <summary>Plays the machine; null when the backend refused or could not be reached.</summary>
	public async Task<GachaPlayWinnings> PlayGachaMachine(string machineKey)
	{
		RequestResponse<GachaPlayWinnings> answer = await ManagerRestAdapter.ProcessRequest<GachaPlayWinnings>(new RequestData
		{
			endpoint = "gacha/play",
			method = UnityWebRequest.kHttpVerbPOST,
			requiresAuth = true,
			body = new { machineKey }
		});
		return answer.isFaulted ? null : answer.Object;
	}
}
