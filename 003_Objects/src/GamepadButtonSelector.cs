using Managers.GameManagers;
using System.Collections.Generic;
using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GamepadButtonSelector : MonoBehaviour, ISelectHandler, IEventSystemHandler, IDeselectHandler, ICancelHandler, ISubmitHandler
{
	private MainUIButtonHandler mainUiButtonHandler;

	private FullScreenTabUIButtonHandler fullScreenTabUIButtonHandler;

	private ModularUIButtonHandler modularUIButtonHandler;

	private SimpleUIButtonHandler simpleUIButtonHandler;

	private SimpleUiHighlighter simpleUiHighlighter;

	private Selectable thisSelectable;

	private Color normalColor;

	private Color selectedColor;

	private Image border;

	private Image featherBorder;

	private RoomPrefabHandler roomPrefabHandler;

	private Toggle toggle;

	private EventTrigger eventTrigger;

	private bool hasButtonHandler;

	private bool init;

	private ScrollRect scrollRect;

	private int gridIndex;

	private int visibleRows;

	private int gridNumElements;

	private bool selected;

	private bool inCollection;

	private bool toggleAlreadyOn;

	[Header("Ignore back action being called when the East/Cancel Button is Clicked")]
	[SerializeField]
	private bool ignoreBackAction;

	[Header("If any surrounding objects may be disabled at runtime, use these lists")]
	[SerializeField]
	private List<Selectable> possibleObjectsOnUp;

	[SerializeField]
	private List<Selectable> possibleObjectsOnDown;

	[SerializeField]
	private List<Selectable> possibleObjectsOnLeft;

	[SerializeField]
	private List<Selectable> possibleObjectsOnRight;

	// Write index of item in grid
	public void SetGridIndex(int index)
	{
		this.gridIndex = index;
	}

	// Write how many elements in grid
	public void SetGridNumElements(int num)
	{
		this.gridNumElements = num;
	}

	// Write number of visible rows
	public void SetVisibleRows(int rows)
	{
		this.visibleRows = rows;
	}

	// Write optional scroll rect
	public void SetScrollRect(ScrollRect rect)
	{
		var rect1 = rect;
		this.scrollRect = rect1;
	}

	// Write if in collection
	public void SetInCollection(bool collection)
	{
		this.inCollection = collection;
	}

	public bool GetSelected()
	{
		return this.selected;
	}

	private void Start()
	{
		// Takes the first handler type found, in this fixed order. Later types are only looked up
		// when every earlier one is missing, so only one handler field is ever set.
		bool hasButtonHandler = (this.mainUiButtonHandler = this.GetComponent<MainUIButtonHandler>()) != null;
		this.hasButtonHandler = hasButtonHandler;
		bool hasButtonHandler2 = hasButtonHandler;
		if (!hasButtonHandler)
		{
			hasButtonHandler2 = (this.fullScreenTabUIButtonHandler = this.GetComponent<FullScreenTabUIButtonHandler>()) != null;
			this.hasButtonHandler = hasButtonHandler2;
			if (!hasButtonHandler2)
			{
				hasButtonHandler2 = (this.modularUIButtonHandler = this.GetComponent<ModularUIButtonHandler>()) != null;
				this.hasButtonHandler = hasButtonHandler2;
				if (!hasButtonHandler2)
				{
					hasButtonHandler2 = (this.simpleUIButtonHandler = this.GetComponent<SimpleUIButtonHandler>()) != null;
					this.hasButtonHandler = hasButtonHandler2;
					if (!hasButtonHandler2)
					{
						this.simpleUiHighlighter = this.GetComponent<SimpleUiHighlighter>();
						hasButtonHandler2 = this.simpleUiHighlighter != null;
						this.hasButtonHandler = hasButtonHandler2;
					}
				}
			}
		}
		var component = this.GetComponent<Selectable>();
		this.thisSelectable = component;
		var component1 = this.GetComponent<Toggle>();
		this.toggle = component1;
		if (hasButtonHandler2)
		{
			bool flag = component1 != null && component1.isOn;
			this.toggleAlreadyOn = flag;
			// A toggle that starts on only gets its border coloured, without running full
			// selection. Dropdowns are always selected.
			if (!flag || !component1.isOn || component is TMP_Dropdown)
			{
				this.OnButtonSelected();
			}
			else
			{
				this.SetButtonBorderColour();
			}
		}
	}

	private void OnButtonSelected()
	{
		bool flag = this.roomPrefabHandler == null;
		if (flag)
		{
			Transform parent = this.transform.parent;
			if (parent != null)
			{
				this.roomPrefabHandler = parent.GetComponentInParent<RoomPrefabHandler>();
			}
			bool flag2 = this.roomPrefabHandler == null;
			if (flag2)
			{
				this.roomPrefabHandler = UnityEngine.Object.FindObjectOfType<RoomPrefabHandler>();
			}
		}
		// Selection is ignored while this component, or the room handler it belongs to, is
		// disabled.
		bool flag7 = this.enabled && (this.roomPrefabHandler == null || this.roomPrefabHandler.enabled);
		if (flag7)
		{
			this.selected = true;
			bool flag8 = this.hasButtonHandler;
			if (flag8)
			{
				bool flag9 = this.IsButtonHandlerActive();
				if (flag9)
				{
					this.RepositionScrollRect();
				}
				bool flag10 = this.roomPrefabHandler != null;
				if (flag10)
				{
					ControlsManager instance = ControlsManager.Instance;
					bool flag11 = instance != null;
					if (flag11)
					{
						ExpeditionInputHandler inputHandler = instance.InputHandler;
						bool flag12 = inputHandler != null;
						if (flag12)
						{
							bool controllerUsed = inputHandler.ControllerUsed;
							bool flag13 = controllerUsed || !inputHandler.MouseTakenControl;
							if (flag13)
							{
								// The delay is 0 for a controller and 0.1 seconds otherwise. It
								// only matters for the coroutine path below.
								float num = controllerUsed ? 0f : 0.1f;
								Selectable selectable = this.thisSelectable;
								bool flag15 = selectable != null;
								if (flag15)
								{
									selectable.Select();
								}
								else
								{
									MainUIButtonHandler componentInChildren = this.GetComponentInChildren<MainUIButtonHandler>(true);
									bool flag16 = componentInChildren != null;
									if (flag16)
									{
										this.StartCoroutine(componentInChildren.SelectNextCoroutine(num));
									}
								}
							}
						}
					}
				}
			}
			bool flag19 = !this.toggleAlreadyOn;
			if (flag19)
			{
				this.SetButtonBorderColour();
			}
		}
	}

	private void SetButtonBorderColour()
	{
		bool flag = this.border != null;
		if (flag)
		{
			// The border shows the selected colour while selected, while the toggle is on, or when
			// the room's saved index matches this grid index. The last case only applies outside a
			// collection.
			this.border.color = ((this.selected || (this.toggle != null && this.toggle.isOn) || (!this.inCollection && this.roomPrefabHandler != null && this.roomPrefabHandler.savedButtonIndex == this.gridIndex)) ? this.selectedColor : this.normalColor);
		}
		bool flag2 = this.featherBorder != null;
		if (flag2)
		{
			// Copies the main border's colour, so this needs border to be set whenever
			// featherBorder is.
			this.featherBorder.color = this.border.color;
		}
	}

	private void OnEnable()
	{
		bool init = this.init;
		bool flag = !init;
		if (flag)
		{
			Selectable component = this.GetComponent<Selectable>();
			// Runs its checks only once, and only for horizontally navigating selectables. The
			// early returns leave init false, so those checks repeat on every enable.
			bool flag2 = component != null && component.navigation.mode == Navigation.Mode.Horizontal;
			if (flag2)
			{
				bool flag3 = this.hasButtonHandler && this.roomPrefabHandler != null;
				if (flag3)
				{
					RoomPrefabHandler roomPrefabHandler = this.roomPrefabHandler;
					bool flag4 = roomPrefabHandler.GetType() != typeof(QuestsRoomHandler);
					if (flag4)
					{
						return;
					}
				}
				bool flag5 = this.toggle != null;
				if (flag5)
				{
					Transform parent = base.transform.parent;
					bool flag6 = parent != null;
					if (flag6)
					{
						Transform parent2 = parent.parent;
						bool flag7 = parent2 != null;
						if (flag7)
						{
							bool flag8 = parent2.GetComponent<OptionsUIManager>() == null;
							if (flag8)
							{
								return;
							}
						}
					}
				}
				List<Selectable> list = this.possibleObjectsOnUp;
				bool flag9 = list != null && list.Count > 0;
				if (flag9)
				{
					this.possibleObjectsOnUp.Clear();
				}
				List<Selectable> list2 = this.possibleObjectsOnRight;
				bool flag10 = list2 != null && list2.Count > 0;
				if (flag10)
				{
					this.possibleObjectsOnRight.Clear();
				}
				List<Selectable> list3 = this.possibleObjectsOnLeft;
				bool flag11 = list3 != null && list3.Count > 0;
				if (flag11)
				{
					this.possibleObjectsOnLeft.Clear();
				}
				List<Selectable> list4 = this.possibleObjectsOnDown;
				bool flag12 = list4 != null && list4.Count > 0;
				if (flag12)
				{
					this.possibleObjectsOnDown.Clear();
				}
				this.init = true;
			}
		}
	}

	private void OnDisable()
	{
		bool flag = this.selected;
		if (flag)
		{
			// While the shared handler is mass-disabling objects, the selected flag is dropped.
			// Otherwise the border keeps its current colour.
			bool disabling = GameManager.Instance.SelectableObjHandler.disabling;
			if (disabling)
			{
				this.selected = false;
			}
			else
			{
				this.SetButtonBorderColour();
			}
		}
		else
		{
			this.selected = false;
		}
	}

	private void RepositionScrollRect()
	{
		bool flag = this.scrollRect != null;
		if (flag)
		{
			float num = 1f;
			int num2 = this.gridNumElements;
			bool flag2 = this.visibleRows > 1 && num2 > this.visibleRows;
			if (flag2)
			{
				// Maps the item's row to a normalized scroll position, where 1 is the top of the
				// list. With 20 elements, 4 visible rows and index 8, this gives 1 - 8/16 = 0.5.
				// With visibleRows of 1 or fewer, or no more elements than rows, it stays at 1.
				// That guard also avoids dividing by zero.
				num = 1f - (float)this.gridIndex / (float)(num2 - this.visibleRows);
			}
			this.scrollRect.verticalNormalizedPosition = num;
			float height = this.scrollRect.viewport.rect.height;
			RectTransform content = this.scrollRect.content;
			Vector2 anchoredPosition = content.anchoredPosition;
			// The content is never scrolled past its scrollable extent. With a content height of 800
			// and a viewport of 300, anchoredPosition.y is lowered to at most 500.
			float num3 = content.sizeDelta.y - height;
			bool flag3 = anchoredPosition.y > num3;
			if (flag3)
			{
				anchoredPosition.y = num3;
			}
			content.anchoredPosition = anchoredPosition;
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		// Treats a null selectedObject as a pointer-driven event. A mouse select only reruns the
		// highlight when the item is not already marked selected.
		bool isMouse = eventData.selectedObject == null;
		if (isMouse)
		{
			bool flag = !this.selected;
			if (flag)
			{
				this.OnButtonSelected();
			}
		}
		else
		{
			this.OnButtonSelected();
		}
	}

	public void OnDeselect(BaseEventData data)
	{
		GameManager instance = GameManager.Instance;
		this.selected = false;
		// Skips visual updates during a mass disable, but the selected flag is still cleared
		// first.
		bool flag = instance == null || (instance != null && !instance.SelectableObjHandler.disabling);
		if (flag)
		{
			bool flag2 = this.hasButtonHandler;
			if (flag2)
			{
				bool flag3 = this.IsButtonHandlerActive();
				if (flag3)
				{
					bool flag4 = this.hasButtonHandler;
					if (flag4)
					{
						this.SetButtonBorderColour();
					}
					this.RepositionScrollRect();
				}
			}
			else
			{
				this.SetButtonBorderColour();
			}
			bool flag5 = this.roomPrefabHandler != null;
			if (flag5)
			{
				Transform transform = base.transform;
				bool flag6 = transform != null;
				if (flag6)
				{
					Transform parent = transform.parent;
					bool flag7 = parent != null;
					if (flag7)
					{
						// Remembers this item's position among its parent's siblings. The room
						// handler can then restore the highlight through savedButtonIndex.
						this.roomPrefabHandler.savedButtonIndex = parent.GetSiblingIndex();
					}
				}
			}
		}
	}

	public void OnCancel(BaseEventData eventData)
	{
		// For pointer events, the selected object is filled in with this item so that later
		// handlers see a target.
		bool isMouse = eventData.selectedObject == null;
		bool disabling = isMouse;
		if (disabling)
		{
			eventData.selectedObject = base.gameObject;
		}
		bool flag = this.simpleUiHighlighter != null;
		if (flag)
		{
			this.simpleUiHighlighter.MouseHovering = isMouse;
		}
		bool flag2 = !this.ignoreBackAction;
		if (flag2)
		{
			bool flag3 = this.mainUiButtonHandler != null;
			if (flag3)
			{
				ShowPageScreen componentInParent = base.GetComponentInParent<ShowPageScreen>();
				bool flag4 = componentInParent != null;
				if (flag4)
				{
					bool activeInHierarchy = componentInParent.gameObject.activeInHierarchy;
					bool flag5 = activeInHierarchy;
					if (flag5)
					{
						Toggle component = this.mainUiButtonHandler.GetComponent<Toggle>();
						// Inside a toggle group whose handler is not selected, cancel switches
						// this tab on. Otherwise it goes back through the page's back button.
						bool flag6 = component != null && component.group != null && !this.IsButtonHandlerSelected();
						if (flag6)
						{
							component.isOn = true;
						}
						else
						{
							((EditInfoScreen)((object)componentInParent)).BackButton.onClick.Invoke();
						}
					}
				}
			}
		}
		bool flag8 = this.ignoreBackAction && isMouse;
		if (flag8)
		{
			this.OnSelect(eventData);
		}
	}

	public void OnSubmit(BaseEventData eventData)
	{
		bool isMouse = eventData.selectedObject == null;
		bool flag = isMouse;
		if (flag)
		{
			eventData.selectedObject = base.gameObject;
			ValueChangeExecutor component = base.GetComponent<ValueChangeExecutor>();
			bool flag2 = component != null;
			if (flag2)
			{
				component.mouseClickExecution = true;
			}
		}
		bool flag3 = this.simpleUiHighlighter != null;
		if (flag3)
		{
			this.simpleUiHighlighter.MouseHovering = isMouse;
		}
		Transform transform = base.transform;
		// A handler on the parent takes precedence over the one on this object.
		MainUIButtonHandler mainUIButtonHandler = ((transform != null && transform.parent != null) ? transform.parent.GetComponent<MainUIButtonHandler>() : null) ?? this.mainUiButtonHandler;
		bool flag4 = mainUIButtonHandler != null;
		if (flag4)
		{
			bool flag5 = mainUIButtonHandler.DisableSubmitSoundEffect && isMouse;
			if (flag5)
			{
				mainUIButtonHandler.DisableSubmitSoundEffect = false;
				MainMenuSceneManager edgeInformation = mainUIButtonHandler.edgeInformation;
				bool flag6 = edgeInformation != null;
				if (flag6)
				{
					edgeInformation.SoundEffect = false;
				}
			}
			bool flag7 = this.ignoreBackAction && isMouse;
			if (flag7)
			{
				this.OnSelect(eventData);
			}
			bool flag8 = isMouse;
			if (flag8)
			{
				// A mouse submit sets the static disableClick flag before forwarding the select to
				// the handler.
				ValueChangeExecutor.disableClick = true;
				mainUIButtonHandler.OnSelect(eventData);
			}
		}
		PopupSelectorHighlighter component2 = base.GetComponent<PopupSelectorHighlighter>();
		bool flag9 = component2 != null && component2.assignmentMode;
		if (flag9)
		{
			component2.CallConfirm();
		}
		Transform transform2 = base.transform;
		bool flag10 = transform2 != null;
		if (flag10)
		{
			// If no room handler is above this object, the search falls back to the parent chain
			// including inactive objects, and only reselects a button there.
			RoomPrefabHandler roomPrefabHandler = transform2.GetComponentInParent<RoomPrefabHandler>();
			bool flag11 = roomPrefabHandler != null;
			if (flag11)
			{
				roomPrefabHandler.OnSubmit(eventData);
			}
			else
			{
				GameObject gameObject = (transform2.parent != null) ? transform2.parent.gameObject : null;
				bool flag12 = gameObject != null;
				if (flag12)
				{
					roomPrefabHandler = gameObject.GetComponentInParent<RoomPrefabHandler>(true);
				}
				bool flag13 = roomPrefabHandler != null;
				if (flag13)
				{
					roomPrefabHandler.SelectNewButton(false, 0f);
				}
			}
		}
		// Highlighter-only items perform their own action. They try a toggle flip, then a button
		// click, then a value change, then opening a dropdown, and stop at the first component
		// found.
		bool flag14 = this.simpleUiHighlighter != null;
		if (flag14)
		{
			Toggle component3 = base.GetComponent<Toggle>();
			bool flag15 = component3 != null;
			if (flag15)
			{
				component3.isOn = !component3.isOn;
			}
			else
			{
				Button component4 = base.GetComponent<Button>();
				bool flag16 = component4 != null;
				if (flag16)
				{
					component4.onClick.Invoke();
				}
				else
				{
					ValueChangeExecutor component5 = base.GetComponent<ValueChangeExecutor>();
					bool flag17 = component5 != null;
					if (flag17)
					{
						component5.ExecuteValueChange();
					}
					else
					{
						TMP_Dropdown component6 = base.GetComponent<TMP_Dropdown>();
						bool flag18 = component6 != null;
						if (flag18)
						{
							component6.Show();
						}
					}
				}
			}
		}
	}

	private bool IsButtonHandlerActive()
	{
		MainUIButtonHandler mainUiButtonHandler2 = this.mainUiButtonHandler;
		bool flag = mainUiButtonHandler2 != null && mainUiButtonHandler2.isActiveAndEnabled;
		if (flag)
		{
			return true;
		}
		FullScreenTabUIButtonHandler fullScreenTabUIButtonHandler = this.fullScreenTabUIButtonHandler;
		if (fullScreenTabUIButtonHandler != null && fullScreenTabUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		ModularUIButtonHandler modularUIButtonHandler = this.modularUIButtonHandler;
		if (modularUIButtonHandler != null && modularUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		SimpleUIButtonHandler simpleUIButtonHandler = this.simpleUIButtonHandler;
		if (simpleUIButtonHandler != null && simpleUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		SimpleUiHighlighter simpleUiHighlighter = this.simpleUiHighlighter;
		return simpleUiHighlighter != null && simpleUiHighlighter.isActiveAndEnabled;
	}

	private bool IsButtonHandlerSelected()
	{
		MainUIButtonHandler mainUiButtonHandler2 = this.mainUiButtonHandler;
		bool flag = mainUiButtonHandler2 != null && mainUiButtonHandler2.isActiveAndEnabled;
		if (flag)
		{
			return true;
		}
		FullScreenTabUIButtonHandler fullScreenTabUIButtonHandler = this.fullScreenTabUIButtonHandler;
		if (fullScreenTabUIButtonHandler != null && fullScreenTabUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		ModularUIButtonHandler modularUIButtonHandler = this.modularUIButtonHandler;
		if (modularUIButtonHandler != null && modularUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		SimpleUIButtonHandler simpleUIButtonHandler = this.simpleUIButtonHandler;
		if (simpleUIButtonHandler != null && simpleUIButtonHandler.isActiveAndEnabled)
		{
			return true;
		}
		SimpleUiHighlighter simpleUiHighlighter = this.simpleUiHighlighter;
		return simpleUiHighlighter != null && simpleUiHighlighter.IsHighlighted;
	}
}
