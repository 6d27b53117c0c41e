/*
 * Runs one customization sub-tab in the lobby through a Unity Toggle. Turning the toggle on shows
 * the parent panel and marks the button. It then shows the current inner tab, can select the first
 * tile, and lays the content out again a frame later. Turning it off hides the panel and can clear
 * every toggle group. Inner tabs are found by category name and can supply their own toggle group,
 * container and content; where no inner tab matches, or its field is null, the tab's own
 * serialized one is used.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Handlers.LobbyHandlers
{
	public class CustomizationTabHandler : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
	{
		[Header("Sub Tab Info")]
		public int subIndex;

		public string categoryName;

		[Header("Inner Tabs")]
		public CustomizationInnerTab[] innerTabs;

		/// <summary>
		/// Index of the shown inner tab. Only SetInnerTabActive sets it, and it starts at 0, so the
		/// first inner tab counts as current until another is chosen.
		/// </summary>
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

		[Header("Options")]
		public bool selectFirstChild;

		public bool deselectAllTogglesOnSwitch;


		/// <summary>
		/// Awake adds the listener and OnDestroy removes it, so every toggle change goes through
		/// SetSubTabActive.
		/// </summary>
		private void Awake()
		{
			if (toggle != null)
				toggle.onValueChanged.AddListener(OnToggleValueChanged);
		}

		private void OnDestroy()
		{
			if (toggle != null)
				toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
		}

		private void OnToggleValueChanged(bool value)
		{
			SetSubTabActive(value);
		}

		public bool IsActive()
		{
			// With no toggle, the parent's own active flag decides (not activeInHierarchy); with
			// neither, the tab counts as inactive.
			return toggle != null ? toggle.isOn : parent != null && parent.gameObject.activeSelf;
		}

		/// <summary>
		/// An empty type, or one that no inner tab's categoryName matches, falls back to the tab's
		/// own group; the same holds for GetParent and GetContentContainer.
		/// </summary>
		public ToggleGroup GetToggleGroup(string type = "")
		{
			CustomizationInnerTab inner = InnerTab(type);
			return inner != null && inner.toggleGroup != null ? inner.toggleGroup : toggleGroup;
		}

		public Toggle GetToggle()
		{
			return toggle;
		}

		public Transform GetParent(string type = "")
		{
			CustomizationInnerTab inner = InnerTab(type);
			return inner != null && inner.container != null ? inner.container : parent;
		}

		public Transform GetContentContainer(string type = "")
		{
			CustomizationInnerTab inner = InnerTab(type);
			return inner != null && inner.content != null ? inner.content : content;
		}

		public Transform GetFirstChild(string type, bool onlyActive = false)
		{
			return GetFirstChildInParent(GetContentContainer(type), onlyActive);
		}

		/// <summary>
		/// Returns the first child in sibling order, and with onlyActive the first whose own active
		/// flag is on; null for a null parent or no such child.
		/// </summary>
		private Transform GetFirstChildInParent(Transform parent, bool onlyActive = false)
		{
			if (parent == null)
				return null;
			foreach (Transform child in parent)
				if (!onlyActive || child.gameObject.activeSelf)
					return child;
			return null;
		}

		public List<BaseUnlockablePrefabHandler> GetHandlersInContents()
		{
			var handlers = new List<BaseUnlockablePrefabHandler>();
			if (content != null)
				handlers.AddRange(content.GetComponentsInChildren<BaseUnlockablePrefabHandler>(true));
			// Inner contents that are the tab's own content are skipped so their tiles aren't
			// counted twice; inactive tiles are included.
			foreach (CustomizationInnerTab inner in innerTabs ?? new CustomizationInnerTab[0])
				if (inner.content != null && inner.content != content)
					handlers.AddRange(inner.content.GetComponentsInChildren<BaseUnlockablePrefabHandler>(true));
			return handlers;
		}

		public string GetCurrentCategoryName()
		{
			// With an empty innerTabs array, 0 < 0 fails and the tab's own categoryName is used.
			return innerTabs != null && currentInnerTab < innerTabs.Length ? innerTabs[currentInnerTab].categoryName : categoryName;
		}

		public bool TabContainsUnlockableType(string type, BaseUnlockablePrefabHandler.UnlockableType unlockableType)
		{
			// The tab's category (or an inner tab's) is the type, or a tile it holds is of the kind.
			if (categoryName == type || InnerTab(type) != null)
				return true;
			return GetHandlersInContents().Exists(handler => handler.unlockableInfo != null && handler.unlockableInfo.type == unlockableType);
		}

		public void SetSubTabActive(bool active)
		{
			if (parent != null)
				parent.gameObject.SetActive(active);
			button?.SelectButton(active);
			if (!active)
			{
				if (deselectAllTogglesOnSwitch)
					UnselectAllToggles();
				return;
			}
			// The inner tab is set before the first child is picked, so SelectFirstChild and
			// RefreshContent look in the container now shown.
			if (innerTabs != null && innerTabs.Length > 0)
				SetInnerTabActive(GetCurrentCategoryName());
			if (selectFirstChild)
				SelectFirstChild(true);
			// Unity can't start a coroutine on an inactive object, so the relayout is skipped
			// then.
			if (gameObject.activeInHierarchy)
				StartCoroutine(RefreshContent());
		}

		public bool SelectFirstChild(bool onlyActive)
		{
			Transform first = GetFirstChild(GetCurrentCategoryName(), onlyActive);
			if (first == null)
				return false;
			BaseUnlockablePrefabHandler unlockable = first.GetComponent<BaseUnlockablePrefabHandler>();
			// The tile's own selectedToggle wins; otherwise a Toggle on the child itself. Setting
			// isOn fires its listeners only when the value changes.
			Toggle choice = unlockable != null && unlockable.selectedToggle != null ? unlockable.selectedToggle : first.GetComponent<Toggle>();
			if (choice != null)
				choice.isOn = true;
			// Only with a gamepad is the tile given EventSystem focus, so navigation starts from
			// it. True is returned even when no toggle was found.
			if (EventSystem.current != null && InputManager.HasInstance && InputManager.Instance.GetGamepadBeingUsed())
				EventSystem.current.SetSelectedGameObject(first.gameObject);
			return true;
		}

		public IEnumerator RefreshContent()
		{
			// The content is laid out again once its tiles are in (the frame after they came).
			yield return null;
			// Only a RectTransform container can be rebuilt; any other is left as it is.
			if (GetContentContainer(GetCurrentCategoryName()) is RectTransform laidOut)
				LayoutRebuilder.ForceRebuildLayoutImmediate(laidOut);
		}

		/// <summary>
		/// Each inner tab is shown only when its name matches, and its button is made
		/// non-interactable so the current one can't be pressed again. With no match, every
		/// container hides and currentInnerTab keeps its old value.
		/// </summary>
		public void SetInnerTabActive(string categoryType)
		{
			for (int i = 0; innerTabs != null && i < innerTabs.Length; i++)
			{
				bool active = innerTabs[i].categoryName == categoryType;
				if (active)
					currentInnerTab = i;
				if (innerTabs[i].container != null)
					innerTabs[i].container.gameObject.SetActive(active);
				if (innerTabs[i].innerTabButton != null)
					innerTabs[i].innerTabButton.interactable = !active;
			}
		}

		public void SetToggleActive(bool active, bool _notify = true)
		{
			if (toggle == null)
				return;
			// Without notify, SetSubTabActive doesn't run, so the panel keeps its state and only
			// the toggle changes.
			if (_notify)
				toggle.isOn = active;
			else
				toggle.SetIsOnWithoutNotify(active);
		}

		public void UnselectAllToggles()
		{
			if (toggleGroup != null)
				toggleGroup.SetAllTogglesOff();
			foreach (CustomizationInnerTab inner in innerTabs ?? new CustomizationInnerTab[0])
				if (inner.toggleGroup != null)
					inner.toggleGroup.SetAllTogglesOff();
		}

		/// <summary>
		/// Unity defers Destroy to the end of the frame, so the tiles are still found by
		/// GetHandlersInContents until then.
		/// </summary>
		public void ClearScrollRect()
		{
			// The tiles shown go; the next fill puts the tab's tiles back.
			foreach (BaseUnlockablePrefabHandler handler in GetHandlersInContents())
				Destroy(handler.gameObject);
		}

		/// <summary>
		/// A click only ever turns the tab on; turning it off is left to the toggle group.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			SetToggleActive(true);
		}

		/// <summary>The inner tab of the category; null for none (or no category named).</summary>
		private CustomizationInnerTab InnerTab(string type) =>
			string.IsNullOrEmpty(type) || innerTabs == null ? null : System.Array.Find(innerTabs, inner => inner.categoryName == type);

		public CustomizationTabHandler()
		{
		}
	}
}
