/*
 * Runs one pass tab in the battle pass panel. Initialize registers the tab in a toggle group,
 * installs a colour callback, sets the header, icon and notification, and starts a countdown to
 * the pass's end timestamp. Update then rewrites the status text each frame while the timer runs,
 * and copies it into the footer under an Overview heading while the tab is interactable. When the
 * time runs out, StopTimer turns the tab off, makes it non-interactable and stops the countdown.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public partial class BattlePassTabHandler : MonoBehaviour {

	[SerializeField] private FullScreenTabUIButtonHandler tabHandler;
    public FullScreenTabUIButtonHandler TabHandler => tabHandler;
	[SerializeField] private GameObject selectedPathIcon;
	[SerializeField] private GameObject notification;
	private global::BattlePassPanelHandler panel;
	private FlightPass flightPass;
	
	private DateTime endTime;
	private bool runTimer;

	private void Update() {
		if(runTimer) {
			// Obtain the time remaining
			TimeSpan timeLeft = endTime - DateTime.UtcNow;

			// Date time spans
			int totalMonths = (int)timeLeft.TotalDays / 30;
			int totalDays = (int)timeLeft.TotalDays;
			int totalHours = (int)timeLeft.TotalHours;

			// The (int) cast binds before the division by 30, so totalMonths is whole days divided
			// by 30. Example: 65 days 5 hours gives totalMonths 2, monthsLeft 2 and daysLeft 5, so
			// the text reads 2 months and 5 days left.
			if(totalMonths > 0) {
				int monthsLeft = totalDays / 30;
				int daysLeft = totalDays % 30;
				if(daysLeft > 0) {
					tabHandler.SetStatusText($"{monthsLeft} months and {daysLeft} days left");
				}
				else {
					tabHandler.SetStatusText($"{monthsLeft} months left");
				}
			}
			else if(totalDays > 0) {
				int hoursLeft = totalHours % 24;
				if(hoursLeft > 0) {
					tabHandler.SetStatusText($"{totalDays} days and {hoursLeft} hours left");
				}
				else {
					tabHandler.SetStatusText($"{totalDays} days left");
				}
			}
			else if(totalHours > 0) {
				int minutesLeft = (int)timeLeft.TotalMinutes % 60;
				if(minutesLeft > 0) {
					tabHandler.SetStatusText($"{totalHours} hours and {minutesLeft} minutes left");
				}
				else {
					tabHandler.SetStatusText($"{totalHours} hours left");
				}
			}
			else if(timeLeft.TotalSeconds <= 0) {
				// Reached once the span is at or past zero, since a negative span makes every
				// count zero or less; the text switches and StopTimer ends the countdown.
				tabHandler.SetStatusText($"<color=red>Coming soon!</color>");
				StopTimer();
			}
			else {
				// Under an hour but above zero; 30 seconds left shows 0 minutes left.
				int totalMinutes = (int)timeLeft.TotalMinutes;
				tabHandler.SetStatusText($"{totalMinutes} minutes left");
			}
		}
		// Runs every frame whatever runTimer is, rebuilding the footer from the current status
		// text.
		if(tabHandler.IsInteractable) {
			StringBuilder overviewBuilder = new StringBuilder();
			overviewBuilder.AppendLine("Overview");
			overviewBuilder.AppendLine(tabHandler.StatusText.text);
			tabHandler.SetFooterText(overviewBuilder.ToString());
		}
	}

	public void Initialize(BattlePassPanelHandler handler, FlightPass pass, ToggleGroup toggleGroup) {
		this.panel = handler;
		toggleGroup.RegisterToggle(tabHandler.Tab);
		// The colour callback reads panel. A pass with every reached step claimed, or with no
		// block pass or rewards, gets white and yellow colours.
		tabHandler.SetCustomColor(() => {
			FlightPass blockPass = panel.GetBlockPass();
			// If blockPass or its Rewards is null, the lifted ! yields null and ?? false makes
			// allRewardsClaimed false; an empty Rewards gives Any false, so the result is true.
			// Keys go through int.Parse, which throws on non-numeric keys. Example: level 5, keys
			// 3 and 7, claims holding 3: step 3 is claimed and step 7 is unreached, so the result
			// is true.
			bool allRewardsClaimed = !blockPass?.Rewards?.Any(rewardPair => {
				int step = int.Parse(rewardPair.Key);
				return !pass.GachaBoxClaims.Contains(step) && Utilities.Utilities.GetLevel(pass.Miles) >= step;
			}) ?? false;

			if(tabHandler.Tab.isOn) {
				// Running the callback while the tab is on also pushes this pass to the panel.
				panel.SetPass(pass);
				tabHandler.selectedColors.hoverTextColor = pass.Colors.OuterStart.HexCodeToColor();
				tabHandler.selectedColors.textColor = pass.Colors.OuterStart.HexCodeToColor();
				tabHandler.selectedColors.imageColor = (allRewardsClaimed) ? Color.white : pass.Colors.OuterStart.HexCodeToColor();
				tabHandler.selectedColors.iconColor = (allRewardsClaimed) ? Color.white : pass.Colors.OuterStart.HexCodeToColor();
				tabHandler.selectedColors.backgroundColor = (allRewardsClaimed) ? Color.yellow : pass.Colors.InnerEnd.HexCodeToColor();
			}
			else {
				tabHandler.tabColors.hoverTextColor = pass.Colors.OuterStart.HexCodeToColor();
				tabHandler.tabColors.textColor = pass.Colors.TertiaryStart.HexCodeToColor();
				tabHandler.tabColors.imageColor = (allRewardsClaimed) ? Color.white : pass.Colors.OuterEnd.HexCodeToColor();
				tabHandler.tabColors.iconColor = (allRewardsClaimed) ? Color.white : pass.Colors.InnerStart.HexCodeToColor();
				tabHandler.tabColors.backgroundColor = (allRewardsClaimed) ? Color.yellow : pass.Colors.OuterStart.HexCodeToColor();
			}
		});

		flightPass = pass;
		tabHandler.SetHeaderText(pass.Name);
		// Example: 9000 miles gives CeilToInt(2.25), so the text reads Level 3; SetTimer below
		// then replaces the status text with its placeholder.
		tabHandler.SetStatusText($"Level {Mathf.CeilToInt(pass.Miles / 4000f)}");

		if(PassHasAnItemToClaim()) {
			tabHandler.SetIcon(Utilities.Utilities.LoadAsset<Sprite>($"Battle_Pass/{pass.GachaBoxIconId}", nameof(Sprite)));
		}
		else {
			tabHandler.SetIcon(Utilities.Utilities.LoadAsset<Sprite>(pass.IconId, nameof(Sprite)));
		}

		// Set up the timer
		SetTimer(pass.EndTimestamp);

		SetNotificationIconActive(PassHasAnItemToClaim());
	}

	public void SetSelectedPathIconActive(bool active) {
		selectedPathIcon.SetActive(active);
	}

	/// <summary>
	/// True when the panel's block pass has at least one GachaBoxClaims entry; false when the
	/// panel, the block pass or the claims list is null.
	/// </summary>
	public bool PassHasAnItemToClaim() {
		return panel?.GetBlockPass()?.GachaBoxClaims?.Any() ?? false;
	}

	public void SetNotificationIconActive(bool active) {
		notification.SetActive(active);
	}

	public void SelectTab(bool selected) {
		tabHandler.Tab.isOn = selected;
	}

	public void SetTabOn(bool isOn){
		panel.SwitchTabs();
	}

	#region Timer

	/// <summary>
	/// Converts the end timestamp with DateTimeFromUnix and shows a placeholder until the next
	/// Update writes the countdown.
	/// </summary>
	private void SetTimer(long timestamp) {
		endTime = timestamp.DateTimeFromUnix();
		tabHandler.SetStatusText("...................");
		runTimer = true;
	}

	private void StopTimer() {
		tabHandler.Tab.isOn = false;
		tabHandler.ToggleInteractable(false);
		runTimer = false;
	}

	#endregion      

}
