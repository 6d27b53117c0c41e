/*
 * Mirrors one role setting's value on a help entry. Initialize links it to the first
 * SettingObjectHandler, active or not, whose Id matches settingId, and FixedUpdate then polls that
 * setting each physics step until Hide sets hidden. Each read rounds the setting's float and hands
 * it to SetValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

public partial class HelpValueHandler : MonoBehaviour
{
	public string settingId;

	[SerializeField]
	private Image maybeQuestionMark;

	private SettingValueHandler linkedSetting;

	private bool initialized;

	private bool hidden;

	public void Initialize()
	{
		// The help value follows the setting of its id on the panel.
		foreach (SettingObjectHandler setting in FindObjectsOfType<SettingObjectHandler>(true))
		{
			// The first match wins, and with none linkedSetting stays null, so ForceUpdate does
			// nothing and GetValue returns 0.
			if (setting.Id != settingId)
				continue;
			linkedSetting = setting.settingHandler;
			break;
		}
		initialized = true;
		ForceUpdate();
	}

	private void FixedUpdate()
	{
		if (initialized && !hidden)
			ForceUpdate();
	}

	public void ForceUpdate(bool overrideNewSettings = false)
	{
		if (linkedSetting == null)
			return;
		if (overrideNewSettings)
			linkedSetting.receivedNewSettings = true;
		SetValue(Mathf.RoundToInt(linkedSetting.GetValueFromUI()));
	}

	public int GetValue()
	{
		return linkedSetting != null ? Mathf.RoundToInt(linkedSetting.GetValueFromUI()) : 0;
	}

	public void SetValue(int value)
	{
		// A role that may or may not be in the game shows the question mark; one that is, its count.
		TurnOffAll();
		if (maybeQuestionMark != null)
			maybeQuestionMark.gameObject.SetActive(value == (int)MaybeToggleSettingValueHandler.MaybeState.Maybe);
		// Yes (1) lifts maxNumber to at least 1, so 0 becomes 1 and 3 stays 3, while No (0) clears
		// it and Maybe or a chance step keeps it.
		maxNumber = value == (int)MaybeToggleSettingValueHandler.MaybeState.Yes ? Mathf.Max(maxNumber, 1) : value == 0 ? 0 : maxNumber;
		UpdateRoleNumberText();
	}

	private void TurnOffAll()
	{
		if (maybeQuestionMark != null)
			maybeQuestionMark.gameObject.SetActive(false);
		if (roleNumberText != null)
			roleNumberText.text = string.Empty;
	}

	public void Show()
	{
		hidden = false;
		gameObject.SetActive(true);
		ForceUpdate();
	}

	public void Hide()
	{
		hidden = true;
		TurnOffAll();
		gameObject.SetActive(false);
	}
}
