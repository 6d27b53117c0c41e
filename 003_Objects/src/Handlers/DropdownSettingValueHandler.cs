/*
 * Wraps a TMP dropdown as a setting control. Picking an entry writes its index straight into
 * settingObjectHandler.currentOptionIndex, and reads return the dropdown index as a float or a
 * string.
 */
using UnityEngine;
using TMPro;

namespace Handlers
{
	public class DropdownSettingValueHandler : SettingsHandler.SettingValueHandler
	{
		public TMP_Dropdown dropdown;

		private void Start()
		{
			dropdown.onValueChanged.AddListener((value) =>
			{
				SetValueToUI(dropdown.value);
			});
		}

		public override void SetValueToUI(float value)
		{
			settingObjectHandler.currentOptionIndex = (int)value;
		}

		public override float GetValueFromUI()
		{
			return dropdown.value;
		}

		public override void SetInteractable(bool interactable)
		{
			dropdown.interactable = interactable;
		}

		public override void RefreshSettings()
		{
		}

		public override string GetValueFromUIString()
		{
			return dropdown.value.ToString();
		}
	}
}
