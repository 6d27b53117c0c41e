using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
	/// <summary>
	/// SelectOption, ResetTranslation and ClearListeners are virtual so subclasses such as
	/// EventOptionHandler can override them.
	/// </summary>
	public partial class FilterOptionHandler : MonoBehaviour
	{
		public FilterOption filterOption;

		public string nameKey;

		public Toggle toggle;

		public Image highlight;

		/// <summary>
		/// A per-instance flag set in the Inspector that picks which translation is used.
		/// </summary>
		public bool useMainTranslation;

		private void Awake()
		{
		}

		protected void OnDestroy()
		{
		}

		private void SetTranslation()
		{
		}

		public virtual void ResetTranslation()
		{
		}

		public virtual void SelectOption(bool isOn)
		{
		}

		public virtual void ClearListeners()
		{
		}

		public FilterOptionHandler()
		{
		}
	}
}
