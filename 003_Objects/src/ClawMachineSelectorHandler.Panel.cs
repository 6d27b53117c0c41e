using System;
using System.Collections;
using Assets.Scripts.Objects;
using UnityEngine.UI;

/// <summary>
/// The machine tile as the claw machine panel drives it: its toggle and notification, whether the
/// machine is free, locked or held back, and its unlock.
/// </summary>
public partial class ClawMachineSelectorHandler
{
	/// <summary>Held back from being chosen first (while its unlock runs).</summary>
	public bool isTemporarilyLocked;

	public GachaMachine machine => this.gachaMachine;

	public Toggle toggle => this.selectedToggle;

	public UnityEngine.GameObject notificationObj => this.notficationObj;

	public bool isFreePlay => this.gachaMachine != null && DataHelper.UserData.userData.freeGachaMachineData.ContainsKey(this.gachaMachine.machineKey);

	/// <summary>Whether the player has not unlocked the machine yet.</summary>
	public bool isLocked => this.gachaMachine != null && !DataHelper.UserData.userData.gachaMachineData.ContainsKey(this.gachaMachine.machineKey);

	/// <summary>The place of the machine's unlockable in the unlock order (lower is unlocked sooner).</summary>
	public int unlockableYoungest => this.gachaMachine == null ? int.MaxValue : DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(this.gachaMachine.machineKey);

	/// <summary>Shows the machine's state again, then tells the panel.</summary>
	public IEnumerator RefreshDisplay(Action onRefreshed)
	{
		if (this.gachaMachine != null)
		{
			this.RefreshMachineUI(this.gachaMachine);
		}
		yield return null;
		onRefreshed?.Invoke();
	}

	/// <summary>Makes the tile's toggle usable or not, from the next frame.</summary>
	public IEnumerator SetInteractable(bool interactable)
	{
		yield return null;
		this.selectedToggle.interactable = interactable;
	}

	/// <summary>Unlocks the machine through the panel, holding the tile back meanwhile, then calls back.</summary>
	public IEnumerator C_Unlock(GachaMachine machineToUnlock, Action onUnlocked)
	{
		this.isTemporarilyLocked = true;
		int index = DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(machineToUnlock.machineKey);
		Objects.UnlockableInfo unlockable = DataHelper.UserData.userData.gachaUnlockablesOrder[index];
		if (unlockable != null)
		{
			yield return this.panelHandler.C_UnlockMachine(unlockable, machineToUnlock);
		}
		this.isTemporarilyLocked = false;
		onUnlocked?.Invoke();
	}

	/// <summary>Asks the player to rate the game, once, after the tutorial's machine.</summary>
	public IEnumerator C_PromptForRating()
	{
		yield return null;
		TooltipHandler.Instance.AddAlert(this.gameObject, "Gacha/ClawMachineUI/rateTheGame".AsLocalizedKey(), true, true);
	}
}
