/*
 * Fills a panel describing the next gacha event: its title, a body built from the machine's
 * festival content, a countdown to the event start and, optionally, one to its end. ShowEventPanel
 * resets the panel, stores the times and sets the run flags. Update then calls RunTimer every
 * frame, which rewrites the countdown texts against GameConnectionManager's current time. When the
 * machine overrides its end time, the reset countdown is shown and the parameter text is stripped
 * from the body. StopTimer halts both countdowns, restores automatic navigation on the content
 * scroll and shows the close button, which OpenEventPanel and CloseEventPanel hide again.
 */
using Assets.Scripts.Objects;
using I2.Loc;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventPopup : MonoBehaviour
{
	[SerializeField]
	private TMP_Text eventTitle;
	[SerializeField]
	private TMP_Text eventContent;
	[SerializeField]
	private GameObject eventResetContainer;
	[SerializeField]
	private TMP_Text eventResetTimeText;
	[SerializeField]
	private TMP_Text eventTimeText;
	[SerializeField]
	private Selectable contentScroll;
	[SerializeField]
	private Button closeButton;
	private DateTime scheduledTime;
	/// <summary>
	/// End of the event, counted down only while runResetTimer is set.
	/// </summary>
	private DateTime resetTime;
	private bool runTimer;
	private bool runResetTimer;

	private void Update()
	{
		if (this.runTimer)
		{
			this.RunTimer();
		}
	}

	private void RunTimer()
	{
		TimeSpan timeSpan = this.scheduledTime - GameConnectionManager.GetCurrentDateTime();
		string translation;
		// One of three translated prefixes is picked by the remaining hours: 50 hours takes the
		// first, 30 the second, and anything under 24, including a passed time, the last.
		if (timeSpan.TotalHours >= 48.0)
		{
			translation = LocalizationManager.GetTranslation("3892");
		}
		else if (timeSpan.TotalHours >= 24.0)
		{
			translation = LocalizationManager.GetTranslation("3891");
		}
		else
		{
			translation = LocalizationManager.GetTranslation("3890");
		}
		// The formatted span sits between the prefix and a shared translated suffix.
		this.eventTimeText.text = translation + Utils.GetDateTimeTranslation(timeSpan) + LocalizationManager.GetTranslation("3665");
		// The reset countdown is updated only when the shown machine overrides its end time.
		if (!this.runResetTimer)
		{
			return;
		}
		TimeSpan timeSpan2 = this.resetTime - GameConnectionManager.GetCurrentDateTime();
		string translation2;
		if (timeSpan2.TotalHours >= 48.0)
		{
			translation2 = LocalizationManager.GetTranslation("3897");
		}
		else if (timeSpan2.TotalHours >= 24.0)
		{
			translation2 = LocalizationManager.GetTranslation("3896");
		}
		else
		{
			translation2 = LocalizationManager.GetTranslation("3895");
		}
		this.eventResetTimeText.text = translation2 + Utils.GetDateTimeTranslation(timeSpan2) + LocalizationManager.GetTranslation("3665");
	}

	public void StopTimer()
	{
		this.runTimer = false;
		this.runResetTimer = false;
		this.contentScroll.navigation = new Navigation
		{
			mode = Navigation.Mode.Automatic,
			wrapAround = false
		};
		this.closeButton.gameObject.SetActive(true);
	}

	public void ShowEventPanel(DateTime time)
	{
		// Without a next machine, the panel and any running timers are left unchanged.
		GachaMachine nextMachine = GachaController.instance.NextMachine;
		if (nextMachine == null)
		{
			return;
		}
		// Clearing first stops any previous reset countdown and shows the close button before the
		// new content is set.
		this.StopTimer();
		this.eventTitle.SetTextAndTranslate(nextMachine.localisationTitle, null);
		this.scheduledTime = time;
		this.runTimer = true;
		string message = this.TranslateMessage(nextMachine);
		if (nextMachine.overrideEndTime)
		{
			this.resetTime = nextMachine.endTime;
			this.runResetTimer = true;
			this.eventResetContainer.SetActive(true);
			// Only this branch strips the parameter strings from the body.
			message = this.RemoveLimitsFromMessage(nextMachine, message);
			this.eventContent.SetTextAndTranslate(message, null);
			return;
		}
		this.eventResetContainer.SetActive(false);
		this.runResetTimer = false;
		this.eventContent.SetTextAndTranslate(message, null);
	}

	private string TranslateMessage(GachaMachine machine)
	{
		// Premade text is the translation of localisationContent as it is; otherwise the festival
		// content fills the translation's parameters.
		if (machine.usePremadeText)
		{
			return LocalizationManager.GetTranslation(machine.localisationContent);
		}
		return this.GetAndApplyParametersToMessage(machine);
	}

	private string GetAndApplyParametersToMessage(GachaMachine machine)
	{
		string[] parameters = this.ConvertParametersForMessage(machine);
		return LocalizationManager.GetTranslation(machine.localisationContent, true, 0, true, false, null, null, parameters);
	}

	private string[] ConvertParametersForMessage(GachaMachine machine)
	{
		// Holds one string per festival content entry, in the same order as the entries.
		string[] parameters = new string[machine.festivalContent.Length];
		int index = 0;
		GachaContent[] festivalContent = machine.festivalContent;
		for (int i = 0; i < festivalContent.Length; i++)
		{
			GachaContent gachaContent = festivalContent[i];
			string parameter;
			// Percentage bonuses read as "+value% " and flat ones as "+value " before a translated
			// label, DecontaminateTime and QuarantineTime use a minus sign, and flag-like entries
			// are the translation alone; BonusXP with value 10 becomes "+10% " followed by its
			// label.
			switch (gachaContent.type)
			{
			case EGachaContent.Message:
				parameter = gachaContent.message;
				break;
			case EGachaContent.BonusXP:
				parameter = "+" + gachaContent.value + "% " + LocalizationManager.GetTranslation("3689");
				break;
			case EGachaContent.BonusXPGlobal:
				parameter = "+" + gachaContent.value + "% " + LocalizationManager.GetTranslation("3703");
				break;
			case EGachaContent.BonusWinXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3685");
				break;
			case EGachaContent.BonusLoseXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3681");
				break;
			case EGachaContent.BonusLvlFourXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3677");
				break;
			case EGachaContent.BonusLvlThreeXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3673");
				break;
			case EGachaContent.BonusLvlTwoXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3669");
				break;
			case EGachaContent.CoinLootChance:
				parameter = "+" + gachaContent.value + "% " + LocalizationManager.GetTranslation("3717");
				break;
			case EGachaContent.LootTierChance:
				parameter = "+" + gachaContent.value + "% " + LocalizationManager.GetTranslation("3722");
				break;
			case EGachaContent.SurviveChmTime:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3730");
				break;
			case EGachaContent.StaminaRegen:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3734");
				break;
			case EGachaContent.DecontaminateTime:
				parameter = "-" + gachaContent.value + " " + LocalizationManager.GetTranslation("3689");
				break;
			case EGachaContent.QuarantineTime:
				parameter = "-" + gachaContent.value + " " + LocalizationManager.GetTranslation("3742");
				break;
			case EGachaContent.TotalInfectedPerRound:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3747");
				break;
			case EGachaContent.KillAll:
				parameter = LocalizationManager.GetTranslation("3759");
				break;
			case EGachaContent.InstaChamberCharge:
				parameter = LocalizationManager.GetTranslation("3767");
				// The translated text serves as a format string that takes the value as {0}.
				parameter = string.Format(parameter, gachaContent.value);
				break;
			case EGachaContent.ItemUnlock:
				parameter = LocalizationManager.GetTranslation("3776") + gachaContent.itemInfo.displayName;
				break;
			case EGachaContent.HideInfectedTag:
				parameter = LocalizationManager.GetTranslation("4032");
				break;
			case EGachaContent.PreventAdminControllingVariables:
				parameter = LocalizationManager.GetTranslation("4033");
				break;
			case EGachaContent.SafeRoomPreventChmFromEntering:
				parameter = LocalizationManager.GetTranslation("4034");
				break;
			case EGachaContent.EnforceHmLimitPerRound:
				parameter = LocalizationManager.GetTranslation("4035");
				break;
			case EGachaContent.DisableHighestHpDeath:
				parameter = LocalizationManager.GetTranslation("4036");
				break;
			case EGachaContent.LockToFirstPerson:
				parameter = LocalizationManager.GetTranslation("4037");
				break;
			case EGachaContent.BonusLvlFiveXP:
				parameter = "+" + gachaContent.value + " " + LocalizationManager.GetTranslation("3790");
				break;
			case EGachaContent.BonusQuestXP:
				parameter = "+" + gachaContent.value + "% " + LocalizationManager.GetTranslation("3796");
				break;
			case EGachaContent.KillAllProtectionExpiration:
				parameter = LocalizationManager.GetTranslation("4414");
				break;
			default:
				// Types not listed still fill their slot with this literal text, so the indices
				// stay aligned.
				parameter = "Unknown Festival Content";
				break;
			}
			parameters[index] = parameter;
			index++;
		}
		return parameters;
	}

	/// <summary>
	/// Removes each parameter string from the message, then every ". " separator, then surrounding
	/// spaces and trailing dots. For example, "Bonus +10% X. Ends soon." with the parameter "+10%
	/// X" becomes "Bonus . Ends soon.", then "Bonus Ends soon.", then "Bonus Ends soon".
	/// </summary>
	private string RemoveLimitsFromMessage(GachaMachine machine, string message)
	{
		string separator = ". ";
		string translation = LocalizationManager.GetTranslation("3764");
		string translation2 = LocalizationManager.GetTranslation("3765");
		string[] parameters;
		if (machine != null && !machine.usePremadeText)
		{
			parameters = this.ConvertParametersForMessage(machine);
		}
		else
		{
			// Premade text has no parameters, so the single empty entry is skipped and only the
			// separator and trim steps apply.
			parameters = new string[]
			{
				string.Empty
			};
		}
		foreach (string parameter in parameters)
		{
			if (string.IsNullOrEmpty(parameter))
			{
				continue;
			}
			// The two translated phrases are removed from the message only when some parameter
			// contains them; Replace drops every occurrence.
			if (!string.IsNullOrEmpty(translation) && parameter.Contains(translation))
			{
				message = message.Replace(translation, string.Empty);
			}
			if (!string.IsNullOrEmpty(translation2) && parameter.Contains(translation2))
			{
				message = message.Replace(translation2, string.Empty);
			}
			message = message.Replace(parameter, string.Empty);
		}
		if (message.Contains(separator))
		{
			message = message.Replace(separator, string.Empty);
		}
		message = message.Trim();
		if (!string.IsNullOrEmpty(message) && message.EndsWith("."))
		{
			// TrimEnd removes every trailing dot, not just one.
			message = message.TrimEnd(new char[]
			{
				'.'
			});
		}
		return message;
	}

	public void OpenEventPanel()
	{
		// Selecting the scroll gives it focus; the close button stays hidden until StopTimer shows
		// it.
		this.contentScroll.Select();
		this.closeButton.gameObject.SetActive(false);
	}

	public void CloseEventPanel()
	{
		this.closeButton.gameObject.SetActive(false);
		// The countdown flags are left as they are, so closing the panel does not stop them.
		Managers.UIManager.Instance.CloseEventPanel();
	}
}
