/*
 * Filter option for events that adds fill and text colours and a remove label to the base
 * highlight. It labels its own key text from its name key.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
	public class EventOptionHandler : FilterOptionHandler
	{
		public TextMeshProUGUI keyText;

		public GameObject removeLabel;

		public Image fillImage;

		public Color fillSelectedColor;

		public Color fillDeslectedColor;

		public Color textSelectedColor;

		public Color textDeselectedColor;

		public int order;

		public override void SelectOption(bool isOn)
		{
			// The base call comes first, so the highlight shows or hides along with the colours.
			base.SelectOption(isOn);
			if (fillImage != null)
				fillImage.color = isOn ? fillSelectedColor : fillDeslectedColor;
			if (keyText != null)
				keyText.color = isOn ? textSelectedColor : textDeselectedColor;
			// A chosen event can be taken off the filter.
			if (removeLabel != null)
				removeLabel.SetActive(isOn);
		}

		/// <summary>
		/// Base Awake calls the private SetTranslation, not this method, so this override takes
		/// effect only when ResetTranslation is called. With no translation, the raw nameKey shows;
		/// with no keyText or nameKey, the base labels the first TMP_Text child.
		/// </summary>
		public override void ResetTranslation()
		{
			// The event's own label shows its key, translated.
			if (keyText != null && !string.IsNullOrEmpty(nameKey))
			{
				string text = I2.Loc.LocalizationManager.GetTranslation(nameKey);
				keyText.text = !string.IsNullOrEmpty(text) ? text : nameKey;
			}
			else
				base.ResetTranslation();
		}

		public EventOptionHandler()
		{
		}
	}
}
