/*
 * Drives one machine tile in the claw machine selector. SetClawMachine stores the machine, its
 * handler and its sprite set, builds the tile from the machine's name and stats, and wires the
 * toggle; switching the toggle on asks the handler to show that machine's prizes. The tile's state
 * is chosen mostly by substrings of the lower-cased display name and by the seconds left until the
 * next pull. While timerStarted is set, Update rolls the countdown forward each time it expires,
 * and every frame it asks the handler to refresh. UpdateNotifications switches the timer on or off
 * from the notification manager's state.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utilities;

public partial class ClawMachineSelectorHandler : MonoBehaviour
{
	private void Update()
	{
		// Both branches refresh the handler every frame; the timer branch only adds the countdown
		// roll-over.
		if (this.timerStarted)
		{
			// Once the current UTC time reaches the countdown, as adjusted by the virtual clock,
			// the next deadline is set timetillNextPulls seconds from now; 3600 puts it one hour
			// ahead.
			if (DateTime.UtcNow >= TimeProvider.UnscaledVirtualClock.ApplyTimeOffset(this.countdownTime))
			{
				this.countdownTime = TimeProvider.UnscaledVirtualClock.UtcNow.AddSeconds((double)this.gachaMachine.machineStats.timetillNextPulls);
			}
			this.panelHandler.RefreshMachineUI();
			return;
		}
		this.panelHandler.RefreshMachineUI();
	}

	private void OnDestroy()
	{
	}

	public void SetClawMachine(GachaMachine machine, ToggleGroup toggleGroup, ClawMachinePanelHandler handler, ClawMachinePanelHandler.ClawMachineSprites machineSprites)
	{
		// These fields are set before SetupMachineUI because it reads the machine, the sprites and
		// the handler.
		this.gachaMachine = machine;
		this.panelHandler = handler;
		this.clawMachineSprites = machineSprites;
		this.SetupMachineUI();
		this.RefreshMachineUI(this.gachaMachine);
		// The listener is added after the first refresh, and the toggle group is joined last.
		this.selectedToggle.onValueChanged.AddListener(new UnityAction<bool>(this.SelectMachine));
		this.selectedToggle.group = toggleGroup;
	}

	public void RefreshMachineUI(GachaMachine machine)
	{
		// Premium and upcoming machines hide the toggle and skip the stats refresh; ToLower makes
		// the match case-insensitive.
		if (machine.displayName.ToLower().Contains("premium") || machine.displayName.ToLower().Contains("upcoming"))
		{
			this.selectedToggle.gameObject.SetActive(false);
			return;
		}
		this.RefreshMachineUserStats(machine.machineStats);
	}

	public void RefreshMachineUserStats(GachaMachineStats machineStats)
	{
		// The branches below pick the last-pull image, then a most recent pull, if there is one,
		// overrides it. SetupMachineUI runs last and can replace the sprite and the notification
		// again.
		if (machineStats.LastPull == null)
		{
			this.lastPullImage.sprite = null;
			this.lastPullImage.gameObject.SetActive(false);
		}
		else if (machineStats.timetillNextPulls <= 0L)
		{
			this.timerStarted = false;
			this.lastPullImage.sprite = null;
			this.lastPullImage.gameObject.SetActive(false);
			this.notificationText.enabled = true;
			this.notficationObj.SetActive(true);
		}
		else if (this.gachaMachine.displayName.ToLower().Contains("aikyo"))
		{
			this.timerStarted = false;
			this.lastPullImage.sprite = null;
			this.lastPullImage.gameObject.SetActive(false);
			this.notificationText.enabled = true;
			this.notficationObj.SetActive(true);
		}
		else
		{
			this.lastPullImage.sprite = machineStats.LastPull.prizePanelSprite;
			this.lastPullImage.gameObject.SetActive(true);
		}
		ClawMachinePrize mostRecentPull = machineStats.GetMostRecentPull();
		if (mostRecentPull != null)
		{
			this.lastPullImage.sprite = mostRecentPull.prizePanelSprite;
			this.lastPullImage.gameObject.SetActive(true);
		}
		if (this.gachaMachine.displayName.ToLower().Contains("premium"))
		{
			this.machineName.text = "Velnodex Chest";
		}
		else
		{
			this.machineName.text = this.gachaMachine.displayName;
		}
		this.SetupMachineUI();
	}

	private void SetupMachineUI()
	{
		int itemsLeft;
		// Upcoming and premium machines show the exhausted state and stop before any other setup.
		if (StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "upcoming") || StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "premium"))
		{
			this.lastPullImage.sprite = this.clawMachineSprites.exhaustedImageSprite;
			this.notificationText.color = this.unActiveColor;
			this.notificationText.text = "Exhausted!";
			this.notficationObj.SetActive(true);
			this.notificationText.gameObject.SetActive(true);
			return;
		}
		if (StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "seasonal"))
		{
			// Seasonal machines are shown disabled: a half-transparent disabled frame, a
			// non-interactable toggle, a greyed name, and hidden notification and Common tier
			// marker.
			this.seasonalOutOfOrderObj.SetActive(true);
			this.seasonalOutOfOrderObj.GetComponent<Animator>().enabled = false;
			// The panel is given the current border sprite before it is replaced with the disabled
			// frame, unless the border already shows the disabled frame.
			if (this.machineBorder.sprite != this.clawMachineSprites.disableFrameSprite)
			{
				this.panelHandler.SetSeasonalOutOfOrderImg(this.machineBorder.sprite);
			}
			this.machineBorder.sprite = this.clawMachineSprites.disableFrameSprite;
			this.machineBorder.color = new Color(1f, 1f, 1f, 0.5f);
			this.outOfOrderObj.SetActive(false);
			this.lastPullImage.gameObject.SetActive(false);
			this.selectedToggle.interactable = false;
			this.machineName.color = this.unActiveColor;
			this.notficationObj.SetActive(false);
			this.tierObjs[EUnlockableTier.Common].SetActive(false);
		}
		else if (this.gachaMachine.machineStats.timetillNextPulls > 0L)
		{
			this.machineBorder.sprite = this.clawMachineSprites.lockedFrameSprite;
			this.lastPullImage.gameObject.SetActive(true);
			this.notificationText.enabled = false;
			this.notficationObj.SetActive(true);
			this.timerStarted = true;
		}
		else if (StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "aikyo"))
		{
			this.machineBorder.sprite = this.clawMachineSprites.lockedFrameSprite;
			this.notificationText.text = "Event Ended!";
			this.notficationObj.SetActive(true);
			this.tierObjs[EUnlockableTier.Common].SetActive(false);
		}
		else if (StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "branded"))
		{
			this.machineBorder.sprite = this.clawMachineSprites.brandedFrameSprite;
			this.notificationText.text = "1 Available";
			this.notficationObj.SetActive(true);
			this.tierObjs[EUnlockableTier.Common].SetActive(false);
		}
		else
		{
			this.machineBorder.sprite = this.clawMachineSprites.lockedFrameSprite;
			this.notificationText.text = "Ready!";
			this.notficationObj.SetActive(true);
			this.SetTierObjs(this.gachaMachine.possiblePrizes);
		}
		try
		{
			// Starts true and drops to false on any false entry, so an empty list also counts as
			// all unclaimed and shows Exhausted.
			bool allUnclaimed = true;
			for (int i = 0; i < this.gachaMachine.machineStats.unclaimedPulls.Count; i++)
			{
				if (this.gachaMachine.machineStats.unclaimedPulls[i] == false)
				{
					allUnclaimed = false;
				}
			}
			if (allUnclaimed)
			{
				this.lastPullImage.sprite = this.clawMachineSprites.exhaustedImageSprite;
				this.notificationText.color = this.unActiveColor;
				this.notificationText.text = "Exhausted!";
				this.notficationObj.SetActive(true);
				return;
			}
			// A userPulls that is null or not an integer throws, and the catch returns, leaving
			// the notification as set above. For example, totalCount 5 and userPulls "2" give
			// itemsLeft 3.
			int userPulls = int.Parse(this.gachaMachine.machineStats.userPulls);
			int totalCount = this.gachaMachine.totalCount;
			itemsLeft = totalCount - userPulls;
		}
		catch (Exception)
		{
			return;
		}
		if (itemsLeft <= 0)
		{
			this.lastPullImage.sprite = this.clawMachineSprites.exhaustedImageSprite;
			this.notificationText.color = this.unActiveColor;
			this.notificationText.text = "Exhausted!";
			this.notficationObj.SetActive(true);
		}
		else
		{
			// The text gets a fixed leading zero, so 3 items read as "03 Item(s) Found!".
			this.notificationText.text = "0" + itemsLeft.ToString() + " Item(s) Found!";
			this.lastPullImage.sprite = this.clawMachineSprites.surpriseImageSprite;
			this.lastPullImage.gameObject.SetActive(true);
		}
	}

	private void SelectMachine(bool value)
	{
		// Toggle changes are ignored while the toggle is not interactable.
		if (this.selectedToggle.interactable)
		{
			if (value)
			{
				this.panelHandler.SetClawMachinePrizes(this.gachaMachine, this.machineName.transform);
				this.selectedArrow.SetActive(true);
				return;
			}
			this.selectedArrow.SetActive(false);
		}
	}

	public void SetMachineToggle(bool value)
	{
		this.selectedToggle.interactable = value;
		// Setting isOn raises onValueChanged, which calls SelectMachine with false.
		if (this.selectedToggle.isOn)
		{
			this.selectedToggle.isOn = false;
		}
	}

	public void UpdateNotifications()
	{
		// Does nothing when the timer already matches the notification state, so repeated calls
		// don't restart the countdown.
		if (this.timerStarted == NotificationManager.GetNotificationByClawMachine(this.gachaMachine))
		{
			return;
		}
		this.timerStarted = NotificationManager.GetNotificationByClawMachine(this.gachaMachine);
		if (!this.timerStarted)
		{
			this.lastPullImage.gameObject.SetActive(false);
			this.notificationText.enabled = true;
		}
		else
		{
			// Starting the timer sets the deadline timetillNextPulls seconds ahead and refreshes
			// the handler at once.
			this.countdownTime = TimeProvider.UnscaledVirtualClock.UtcNow.AddSeconds((double)this.gachaMachine.machineStats.timetillNextPulls);
			this.panelHandler.RefreshMachineUI();
			this.notificationText.enabled = false;
			this.lastPullImage.gameObject.SetActive(true);
		}
		// The notification object is visible only while the timer runs.
		this.notficationObj.SetActive(this.timerStarted);
	}

	private void SetTierObjs(List<GachaPossiblePrize> prizes)
	{
		bool tierFound = false;
		// The first prize whose category holds any keyword decides and stops the loop; for each
		// prize the keywords are tried in the order gog, premium, rare, common, go-duck-badge.
		// Categories "hats" then "Rare Set" show Rare and Common.
		foreach (GachaPossiblePrize gachaPossiblePrize in prizes)
		{
			if (gachaPossiblePrize.prizeCategory.ToLower().Contains("gog"))
			{
				this.tierObjs[EUnlockableTier.Gog].SetActive(true);
				tierFound = true;
				break;
			}
			if (gachaPossiblePrize.prizeCategory.ToLower().Contains("premium"))
			{
				this.tierObjs[EUnlockableTier.Premium].SetActive(true);
				tierFound = true;
				break;
			}
			if (gachaPossiblePrize.prizeCategory.ToLower().Contains("rare"))
			{
				this.tierObjs[EUnlockableTier.Rare].SetActive(true);
				this.tierObjs[EUnlockableTier.Common].SetActive(true);
				tierFound = true;
				break;
			}
			if (gachaPossiblePrize.prizeCategory.ToLower().Contains("common"))
			{
				this.tierObjs[EUnlockableTier.Common].SetActive(true);
				tierFound = true;
				break;
			}
			if (gachaPossiblePrize.prizeCategory.ToLower().Contains("go-duck-badge"))
			{
				this.tierObjs[EUnlockableTier.Common].SetActive(true);
				tierFound = true;
				break;
			}
		}
		// With no match, or an empty list, Common is shown.
		if (!tierFound)
		{
			this.tierObjs[EUnlockableTier.Common].SetActive(true);
		}
	}

	public void PlayMachinePopSFX()
	{
		// No pop sound plays for go duck, upcoming or seasonal machines, nor once the machine has
		// been pulled.
		if (this.gachaMachine.displayName.ToLower().Contains("go duck"))
		{
			return;
		}
		if (this.gachaMachine.displayName.ToLower().Contains("upcoming"))
		{
			return;
		}
		if (StringProtectedHelper.Contains(this.gachaMachine.displayName.ToLower(), "seasonal"))
		{
			return;
		}
		if (!this.gachaMachine.machineStats.pulled)
		{
			OrangeSounds.Instance.PlaySound(46, float.NaN, float.NaN, float.NaN);
		}
	}

	public void ShowEventAllPulledPopup()
	{
		this.panelHandler.SetEventAllPulledPopup();
	}

	[Header("Machine UI")]
	[SerializeField]
	private RectTransform rectTransform;

	public Toggle selectedToggle;

	[SerializeField]
	private TMP_Text machineName;

	[SerializeField]
	private Image machineBorder;

	[SerializeField]
	private Image lastPullImage;

	public Image highlight;

	[SerializeField]
	private GameObject selectedArrow;

	[Header("Out of Order")]
	[SerializeField]
	private GameObject outOfOrderObj;

	[SerializeField]
	private GameObject seasonalOutOfOrderObj;

	[SerializeField]
	private Image seasonalOutOfOrder;

	private Color activeColor;

	private Color unActiveColor;

	[Header("Notification")]
	[SerializeField]
	private GameObject notficationObj;

	[SerializeField]
	private TMP_Text notificationText;

	[Header("Tiers")]
	[SerializeField]
	private SerializableDictionary<EUnlockableTier, GameObject> tierObjs;

	[Header("Machine Data")]
	public GachaMachine gachaMachine;

	private ClawMachinePanelHandler panelHandler;

	private ClawMachinePanelHandler.ClawMachineSprites clawMachineSprites;

	/// <summary>
	/// Set while a cooldown is running; Update advances countdownTime only while this is true.
	/// </summary>
	private bool timerStarted;

	/// <summary>
	/// Deadline on the virtual clock, reset from timetillNextPulls whenever it passes or the timer
	/// starts.
	/// </summary>
	private DateTime countdownTime;
}
