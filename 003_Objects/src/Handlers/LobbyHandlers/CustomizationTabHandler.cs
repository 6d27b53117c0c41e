using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Handlers.LobbyHandlers
{
	/// <summary>
	/// Implements IPointerClickHandler, so Unity's EventSystem calls OnPointerClick when this
	/// object receives a click; it needs a raycast-target graphic to get one.
	/// </summary>
	public class CustomizationTabHandler : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
	{
		[Header("Sub Tab Info")]
		public int subIndex;

		public string categoryName;

		/// <summary>
		/// Inner tabs are grouped under this sub-tab; currentInnerTab indexes this array, so it has
		/// to stay within its bounds.
		/// </summary>
		[Header("Inner Tabs")]
		public CustomizationInnerTab[] innerTabs;

		private int currentInnerTab;

		[Header("UI")]
		[SerializeField]
		private ToggleGroup toggleGroup;

		[SerializeField]
		private Toggle toggle;

		[SerializeField]
		private CustomizationTabButton button;

		[SerializeField]
		private Transform parent;

		[SerializeField]
		private Transform content;

		/// <summary>
		/// Options are set per instance in the Inspector, so two tabs can behave differently when
		/// they open or switch.
		/// </summary>
		[Header("Options")]
		public bool selectFirstChild;

		public bool deselectAllTogglesOnSwitch;


		private void Awake()
		{
		}

		private void OnDestroy()
		{
		}

		private void OnToggleValueChanged(bool value)
		{
		}

		public bool IsActive()
		{
			return default(bool);
		}

		/// <summary>
		/// The type parameter defaults to an empty string, so callers can leave it out.
		/// </summary>
		public ToggleGroup GetToggleGroup(string type = "")
		{
			return default(ToggleGroup);
		}

		public Toggle GetToggle()
		{
			return default(Toggle);
		}

		public Transform GetParent(string type = "")
		{
			return default(Transform);
		}

		public Transform GetContentContainer(string type = "")
		{
			return default(Transform);
		}

		/// <summary>
		/// The type has no default here, unlike the other getters, so every caller must pass it.
		/// </summary>
		public Transform GetFirstChild(string type, bool onlyActive = false)
		{
			return default(Transform);
		}

		private Transform GetFirstChildInParent(Transform parent, bool onlyActive = false)
		{
			return default(Transform);
		}

		public List<BaseUnlockablePrefabHandler> GetHandlersInContents()
		{
			return default(List<BaseUnlockablePrefabHandler>);
		}

		public string GetCurrentCategoryName()
		{
			return default(string);
		}

		public bool TabContainsUnlockableType(string type, BaseUnlockablePrefabHandler.UnlockableType unlockableType)
		{
			return default(bool);
		}

		public void SetSubTabActive(bool active)
		{
		}

		public bool SelectFirstChild(bool onlyActive)
		{
			return default(bool);
		}

		/// <summary>
		/// Returns an IEnumerator, so it only runs as a coroutine started with StartCoroutine.
		/// </summary>
		public IEnumerator RefreshContent()
		{
			return null;
		}

		public void SetInnerTabActive(string categoryType)
		{
		}

		/// <summary>
		/// _notify defaults to true, so callers must pass false to change the toggle without
		/// notifying its listeners.
		/// </summary>
		public void SetToggleActive(bool active, bool _notify = true)
		{
		}

		public void UnselectAllToggles()
		{
		}

		public void ClearScrollRect()
		{
		}

		public void OnPointerClick(PointerEventData eventData)
		{
		}

		public CustomizationTabHandler()
		{
		}
	}
}
