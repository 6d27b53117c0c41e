using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Objects;

/// <summary>
/// The player's game data the gacha reads: their claw machines (unlocked, free, pulls left), the gacha
/// unlockables and their progress, what they wear, their currencies and the events' collections.
/// </summary>
[Serializable]
public class UserGameData
{
	public Dictionary<string, FreeGachaMachine> freeGachaMachineData = new Dictionary<string, FreeGachaMachine>();

	public Dictionary<string, GachaMachineStats> gachaMachineData = new Dictionary<string, GachaMachineStats>();

	public Dictionary<string, FreePulls> availableFreePulls = new Dictionary<string, FreePulls>();

	public UnlockablesOrder gachaUnlockablesOrder = new UnlockablesOrder();

	public Dictionary<string, UnlockableProgress> gachaUnlockables = new Dictionary<string, UnlockableProgress>();

	/// <summary>The prizes already decided for the machines, by machine key, not yet shown.</summary>
	public Dictionary<string, GachaPrize> estimatedPrizes = new Dictionary<string, GachaPrize>();

	/// <summary>The machines with new prizes since the player last looked.</summary>
	public List<string> evtClawMachinesUpdatedPrizes = new List<string>();

	/// <summary>The keys of the unlockables the player unlocked.</summary>
	public List<string> unlockableData = new List<string>();

	public string selectedGachaMachine;

	/// <summary>The plant the player grows now (the unlocks are made on it).</summary>
	public string currentPlant;

	public PlayerEquippedItems equippedItems = new PlayerEquippedItems();

	public int premiumCurrency;

	public int cash;

	/// <summary>Crate keys, the gearbits unlocks are paid with.</summary>
	public int crateKeys;

	public int buddyOrbForDust;

	/// <summary>The pulls played on the event machine since its last guaranteed prize.</summary>
	public int playCountEvent;

	public bool areAllSalliesKissesItemsCollected;

	public bool areAllHalloweenItemsCollected;

	public bool areAllHalloweenSeasonalItemsCollected;

	public bool areAllHoliday2022ItemsCollected;

	public bool CanChargePremiumCurrency(int amount) => this.premiumCurrency >= amount;

	public bool CanChargeCash(int amount) => this.cash >= amount;

	/// <summary>The free pulls left on the machine; 0 when it has none.</summary>
	public int GetFreeAvailablePullCount(string machineKey) => this.availableFreePulls.TryGetValue(machineKey, out FreePulls pulls) ? pulls.Amount : 0;
}
