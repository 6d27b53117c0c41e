/*
 * Holds a setting as integer text in an input field that offers no interaction toggle. Reads parse
 * the text, with empty or unparsable text giving 0, and writes truncate, so 2.9 is stored as "2".
 * Any edit is parsed and written back, so "abc" becomes "0".
 */
using TMPro;

namespace Handlers
{
	public class HiddenSettingValueHandler : SettingsHandler.SettingValueHandler
	{
		public TMP_InputField hiddenInput;

		private void Start()
		{
			hiddenInput.onValueChanged.AddListener((value) =>
			{
				SetValueToUI(GetValueFromUI());
			});
		}

		public override void SetValueToUI(float value)
		{
			if (hiddenInput != null)
			{
				// The value is stored as integer text.
				hiddenInput.text = ((int)value).ToString();
			}
		}

		public override float GetValueFromUI()
		{
			var value = 0;

			if (hiddenInput != null)
			{
				if (hiddenInput.text.Length > 0)
					int.TryParse(hiddenInput.text, out value);
			}

			return value;
		}

		public override void SetInteractable(bool interactable)
		{
		}

		public override void RefreshSettings()
		{
		}

		public override string GetValueFromUIString()
		{
			var value = 0;

			if (hiddenInput != null)
			{
				if (hiddenInput.text.Length > 0)
					int.TryParse(hiddenInput.text, out value);
			}

			return value.ToString();
		}
	}
}
