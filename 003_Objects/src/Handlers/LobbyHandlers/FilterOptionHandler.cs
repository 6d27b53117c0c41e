/*
 * Filter option whose toggle shows a highlight while on and whose label comes from I2
 * Localization. Awake finds the toggle if none is set, subscribes SelectOption and sets the label.
 * OnDestroy removes the listener through the virtual ClearListeners.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
	public partial class FilterOptionHandler : MonoBehaviour
	{
		public FilterOption filterOption;

		public string nameKey;

		public Toggle toggle;

		public Image highlight;

		public bool useMainTranslation;

		private void Awake()
		{
			if (toggle == null)
				toggle = GetComponent<Toggle>();
			if (toggle != null)
				toggle.onValueChanged.AddListener(SelectOption);
			SetTranslation();
		}

		protected void OnDestroy()
		{
			ClearListeners();
		}

		private void SetTranslation()
		{
			// The option's label: its name key translated (from the main table, or the option's own key), else its fallback.
			TMP_Text label = GetComponentInChildren<TMP_Text>(true);
			if (label == null)
				return;
			// The ?: binds last, so this is nameKey, or else filterOption.key, and nameKey again
			// when the option or its key is null. An empty key is kept, and it then yields no
			// translation.
			string key = useMainTranslation ? nameKey : filterOption?.key ?? nameKey;
			string text = string.IsNullOrEmpty(key) ? null : LocalizationManager.GetTranslation(key);
			// Order is translation, then fallback, then the key itself. For example, a key with no
			// translation and a fallback of "All" shows "All".
			label.text = !string.IsNullOrEmpty(text) ? text : filterOption?.fallback ?? key;
		}

		public virtual void ResetTranslation()
		{
			SetTranslation();
		}

		public virtual void SelectOption(bool isOn)
		{
			if (highlight != null)
				highlight.gameObject.SetActive(isOn);
		}

		public virtual void ClearListeners()
		{
			if (toggle != null)
				toggle.onValueChanged.RemoveListener(SelectOption);
		}

		public FilterOptionHandler()
		{
		}
	}
}
