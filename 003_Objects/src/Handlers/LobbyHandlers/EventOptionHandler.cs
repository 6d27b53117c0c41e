using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
	/// <summary>
	/// Adds selected and deselected colours for the fill and the text, and an order value, to the
	/// base filter option.
	/// </summary>
	public class EventOptionHandler : FilterOptionHandler
	{
		public TextMeshProUGUI keyText;

		public GameObject removeLabel;

		public Image fillImage;

		public Color fillSelectedColor;

		/// <summary>
		/// The field name is used as it stands; renaming it drops values already saved in scenes
		/// and prefabs.
		/// </summary>
		public Color fillDeslectedColor;

		public Color textSelectedColor;

		public Color textDeselectedColor;

		public int order;

		public override void SelectOption(bool isOn)
		{
		}

		public override void ResetTranslation()
		{
		}

		public EventOptionHandler()
		{
		}
	}
}
