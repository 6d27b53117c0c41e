/*
 * Drives the claw machine room: RefreshData caches the package's PeckAndClaw state, which every
 * other method reads, so it must run before the rest. OpenMachine and CloseMachine switch the
 * active machine and the camera's control mode, PlayMachine starts a spin, and ReceivePrize is
 * where the host records a won prize. That record goes into the prize panel's collection progress,
 * then into task and tracker updates, then a network broadcast. GetMachine finds a machine by name
 * while ignoring spaces.
 */
using Assets.Scripts.Objects;
using ClawMachine;
using Managers.GameManagers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PeckAndClawHandler : MallRoomHandler
{
	[SerializeField, Separator("Claw Machines Assets", true)]
	private GachaSeasonalData seasonalImageData;
	[SerializeField]
	private Utilities.SerializableDictionary<string, GameObject> outOfOrderSigns;
	
	[SerializeField, Separator("Claw Machine Panels", true)]
	private GachaPrizePanel prizePanel;
	[SerializeField]
	private MallClawMachine_IO clawMachineIO;
	private PeckAndClaw peckAndClaw;
	
	public override void RefreshData(MallPackage package)
	{
		peckAndClaw = package.peckAndClaw;
		SetOutOfOrder(package.peckAndClaw.machines);
		SetSeasonalMachine(package.peckAndClaw.machines);
	}

	public void OpenCollectionsPanel()
	{
		// While editing, the toggle is ignored; otherwise it closes an open panel or opens a
		// closed one.
		if (peckAndClaw.editing) return;
		if (peckAndClaw.IsOpen)
		{
			peckAndClaw.ClosePanel();
		}
		else
		{
			peckAndClaw.OpenPanel();
		}
	}

	private void SetOutOfOrder(Dictionary<string, GachaMachine> machineData)
	{
	}
	
	private void SetSeasonalMachine(Dictionary<string, GachaMachine> machineData)
	{
	}

	/// <summary>
	/// Copies six sprites from one themed entry onto the machine's renderers; index must be within
	/// seasonalImageData.themedSprites.
	/// </summary>
	private void SwapSeasonalSprites(int index, GachaMachine machine)
	{
		machine.outlineSpriteRenderer.sprite = seasonalImageData.themedSprites[index].gachaMachineOutline;
		machine.backgroundSpriteRenderer.sprite = seasonalImageData.themedSprites[index].gachaBackground;
		machine.gachaGear.spriteRenderer = seasonalImageData.themedSprites[index].gachaGear;
		machine.gachaPrize.spriteRenderer = seasonalImageData.themedSprites[index].gachaPrizeMask;
		machine.gachaPrize.cutoutSpriteRenderer = seasonalImageData.themedSprites[index].gachaPrizeTicket;
		machine.gachaArm.spriteRenderer = seasonalImageData.themedSprites[index].gachaArm;
	}
	
	/// <summary>
	/// Clears the chute before switching machines; the demo ticket shows only when the current
	/// slot's first play costs 0.
	/// </summary>
	public void OpenMachine(string machineName)
	{
		peckAndClaw.peckAndClawChute.ClosePanel();
		peckAndClaw.peckAndClawChute.ClearChute();
		peckAndClaw.gachaTicketSwitchout?.SelectTicket();
		peckAndClaw._gachaMachineBlocker.SetActive(false);
		
		PeckAndClawMachineChange(machineName, true);
		
		GameManager.Instance.CameraHandler.BlockActionA(false);
		GameManager.Instance.CameraHandler.SwitchControls(CameraHandler.ControlMode.Menu);
		peckAndClaw.ShowInteractables(false);
		
		peckAndClaw.demoTicket.SetActive(peckAndClaw.m_CurrentSlot.PriceFirstPlay == 0);
	}
	
	public void CloseMachine()
	{
		// The camera smoothing speed is set before the machine change that follows.
		GameManager.Instance.CameraHandler.CinemachineSmoothSpeed = 0.15f;
		PeckAndClawMachineChange(null, false);
	}
	
	/// <summary>
	/// A delay of exactly 0 closes in the same call; any other value waits in a coroutine on scaled
	/// time, and Unity ends that coroutine if this object is deactivated or destroyed first.
	/// </summary>
	public void CloseMachineWithDelay(float delay)
	{
		if (delay == 0f)
		{
			CloseMachine();
		}
		else
		{
			StartCoroutine(C_CloseMachineWithDelay(delay));
		}
	}

	IEnumerator C_CloseMachineWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		CloseMachine();
	}
	
	public void PlayMachine(string machineName)
	{
		peckAndClaw.peckAndClawChute.ClosePanel();
		peckAndClaw.peckAndClawChute.ClearChute();
		peckAndClaw.BeginSpin(machineName);
	}
	
	/// <summary>
	/// Runs only on the host. FREE marks the prize seen; BONUS first checks the Pecks currency and
	/// then whether the prize turns the play free, in which case the client slot's board gets a
	/// cooldown and the panel updates as FREE.
	/// </summary>
	public void ReceivePrize(GachaPrize prize)
	{
		if(IsHost())
		{
			switch (prizePanel.playState)
			{
				case PtoA.PlayState.FREE:
					prizePanel.MarkAsSeen();
					UpdateCranePanel(prizePanel.playState, prize.prizeName);
					break;
				case PtoA.PlayState.BONUS:
					if (CurrencyManager.instance.IsCurrencyBuggedOut("Pecks"))
					{
						UpdateCranePanel(PtoA.PlayState.BONUS, prize.prizeName);
						break;
					}
					if (prizePanel.Playstate_FREE_Check(prize.prizeName))
					{
						prizePanel.SetMachineCooldown(peckAndClaw.slotDataForClient.boardID, peckAndClaw.slotDataForClient.cooldownDuration); 
						UpdateCranePanel(PtoA.PlayState.FREE, prize.prizeName);
						break;
					}
					break;
			}
			
			// When Pecks is flagged this way, the method stops after the panel update: no
			// collection progress, task, tracker or network update happens.
			if (CurrencyManager.instance.IsCurrencyBuggedOut("Pecks"))
			{
				return;
			}
			
			GachaPrizePanel.PrizeState state = prizePanel.GetprizeStatus(prize.prizeName);
			// Moves the prize one step along the PrizeState enum.
			prizePanel.SetPrizeStatus(prize.prizeName, state + 1);
			prizePanel.UpdateCollectionProgress();
			
			if (prizePanel.CompletedCollection)
			{
				prizePanel.thisCategory.CheckCollectionObtained();
				NetworkSendHandler.Instance.CameraHandlerWorldChat("COLLECTION FULLY COMPLETED<style=default>\n" + prizePanel.thisPlayer.userDisplayName 
					+ " has completed the " + prizePanel.thisCategory.collectionName);
			}
			
			string prizeName = prize.prizeName;
			string collectionName = prizePanel.thisCategory.collectionName;
			
			// The twelve-task loop below runs only when this branch is not taken: the base claw
			// task is not achieved, or the common-collection flag is already set.
			if (Utilities.Utilities.CreateTaskAchieved(MainTasks.CLAW_MACHINE_PRIZE)
			    && !GMHandler.Instance.Memory.Tracker.HasTriedCommonCollection) 
			{
				// Either a collection name containing "Common" or a prize name containing "Toy"
				// sets the flag, which is then saved through CloudSaveHandler.
				if (collectionName.Contains("Common") || prizeName.Contains("Toy"))
				{
					GMHandler.Instance.Memory.Tracker.HasTriedCommonCollection = true;
					CloudSaveHandler.Instance.SaveActivityEnabled(SaveActivityType.Tracker, false);
				}
			}
			else
			{
				// Checks the first 12 claw machine tasks in order; each one not yet achieved is
				// marked achieved when the prize falls within that task's category and is not the
				// latest ticket.
				for (int i = 0; i < 12; i++)
				{
					if (!Utilities.Utilities.CreateTaskAchieved(MainTasks.CLAW_MACHINE_PRIZE + i))
					{
						// Task i is paired with category i, so the category list needs at least
						// twelve entries.
						GachaCategory taskCol = GachaPrizeDetailsList.Instance.categories[i];
						if (collectionName == taskCol.collectionName && prizeName != peckAndClaw.ticketingSwitcher._latestSO.ticketName)
						{
							Utilities.Utilities.NotifyTaskAchieved(MainTasks.CLAW_MACHINE_PRIZE + i);
						}
					}
				}
			}
			
			GMHandler.Instance.Memory.Tracker.GameplayUpdate(GameEventType.CLAW_MACHINE_PRIZE);
			
			// Sends the cached prize's index, not a value taken from the prize argument, together
			// with the current Pecks count.
			NetworkSendHandler.Instance.UpdateClawPrize(
				peckAndClaw.cachedPrize.prizeIndex, 
				CurrencyManager.instance.Pecks, 
				peckAndClaw.ticketingSwitcher._latestSO.ticketName, 
				prizePanel.thisCategory.collectionName);
		}
	}
	
	/// <summary>
	/// Only spaces are removed before comparing, so "A B" matches "AB" but tabs still count.
	/// Returns the first match in the dictionary's order; otherwise false with a null machine.
	/// </summary>
	public bool GetMachine(string _machineName, out GachaMachine returnedMachine)
	{
		returnedMachine = null;
		foreach (var machine in m_MachineListManager.machines)
		{
			string machineName = _machineName.Replace(" ", "");
			string listMachineName = machine.Key.Replace(" ", "");
			if (machineName == listMachineName)
			{
				returnedMachine = machine.Value;
				return true;
			}
		}
		
		return false;
	}
}
