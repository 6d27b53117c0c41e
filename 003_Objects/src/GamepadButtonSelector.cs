/*
 * Keeps a UI element's border colour, scroll position and focus in step with EventSystem select,
 * deselect, cancel and submit events, and forwards cancels and submits to whichever handler
 * components sit on the element or its parents. Start probes for one of five handler types, and
 * most of the later logic only runs when one was found. The grid setters feed
 * RepositionScrollRect, so they must be called before the element is selected for the scroll to
 * land on the right row. The shared selected flag is set by OnButtonSelected and cleared by
 * OnDeselect or a mass disable, and SetButtonBorderColour reads it. Event data with a null
 * selectedObject is treated as coming from the mouse.
 */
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

	/// <summary>
	/// True once Start finds any of the five handler components; scrolling and focus logic in
	/// OnButtonSelected and OnDeselect depend on it.
	/// </summary>
	private bool hasButtonHandler;

	/// <summary>
	/// Set only after OnEnable has cleared the neighbour lists for a horizontally navigated
	/// selectable, so that clearing happens at most once.
	/// </summary>
	private bool init;

	private ScrollRect scrollRect;

	/// <summary>
	/// Used as the row position in the scroll formula and compared against the room handler's
	/// savedButtonIndex to keep the last chosen button highlighted.
	/// </summary>
	private int gridIndex;

	private int visibleRows;

	private int gridNumElements;

	/// <summary>
	/// True from OnButtonSelected until the next deselect or a disable during a mass disable.
	/// </summary>
	private bool selected;

	/// <summary>
	/// When true, the room handler's saved index no longer lights up this element's border.
	/// </summary>
	private bool inCollection;

	/// <summary>
	/// Captured in Start; when true, OnButtonSelected leaves the border colour alone.
	/// </summary>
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
		this.scrollRect = rect;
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

	/// <summary>
	/// Handlers are probed in a fixed priority and only the first one found is cached, so the
	/// remaining handler fields stay null. With a handler present, a toggle that is already on only
	/// refreshes its colour, while anything else, and any dropdown, goes through full selection.
	/// </summary>
	private void Start()
	{
		bool hasMainHandler = (this.mainUiButtonHandler = this.GetComponent<MainUIButtonHandler>()) != null;
		this.hasButtonHandler = hasMainHandler;
		bool hasHandler = hasMainHandler;
		if (!hasMainHandler)
		{
			hasHandler = (this.fullScreenTabUIButtonHandler = this.GetComponent<FullScreenTabUIButtonHandler>()) != null;
			this.hasButtonHandler = hasHandler;
			if (!hasHandler)
			{
				hasHandler = (this.modularUIButtonHandler = this.GetComponent<ModularUIButtonHandler>()) != null;
				this.hasButtonHandler = hasHandler;
				if (!hasHandler)
				{
					hasHandler = (this.simpleUIButtonHandler = this.GetComponent<SimpleUIButtonHandler>()) != null;
					this.hasButtonHandler = hasHandler;
					if (!hasHandler)
					{
						this.simpleUiHighlighter = this.GetComponent<SimpleUiHighlighter>();
						hasHandler = this.simpleUiHighlighter != null;
						this.hasButtonHandler = hasHandler;
					}
				}
			}
		}
		var selectable = this.GetComponent<Selectable>();
		this.thisSelectable = selectable;
		var toggle = this.GetComponent<Toggle>();
		this.toggle = toggle;
		if (hasHandler)
		{
			bool alreadyOn = toggle != null && toggle.isOn;
			this.toggleAlreadyOn = alreadyOn;
			if (!alreadyOn || !toggle.isOn || selectable is TMP_Dropdown)
			{
				this.OnButtonSelected();
			}
			else
			{
				this.SetButtonBorderColour();
			}
		}
	}

	/// <summary>
	/// The RoomPrefabHandler is looked up once and cached, first among the ancestors above the
	/// parent and then anywhere in the scene. Nothing happens while this component or the found
	/// room handler is disabled.
	/// </summary>
	private void OnButtonSelected()
	{
		if (this.roomPrefabHandler == null)
		{
			Transform parent = this.transform.parent;
			if (parent != null)
			{
				this.roomPrefabHandler = parent.GetComponentInParent<RoomPrefabHandler>();
			}
			if (this.roomPrefabHandler == null)
			{
				this.roomPrefabHandler = UnityEngine.Object.FindObjectOfType<RoomPrefabHandler>();
			}
		}
		if (this.enabled && (this.roomPrefabHandler == null || this.roomPrefabHandler.enabled))
		{
			this.selected = true;
			if (this.hasButtonHandler)
			{
				if (this.IsButtonHandlerActive())
				{
					this.RepositionScrollRect();
				}
				if (this.roomPrefabHandler != null)
				{
					ControlsManager controlsManager = ControlsManager.Instance;
					if (controlsManager != null)
					{
						ExpeditionInputHandler inputHandler = controlsManager.InputHandler;
						if (inputHandler != null)
						{
							bool controllerUsed = inputHandler.ControllerUsed;
							// Focus is pushed only when a controller is in use or the mouse has
							// not taken control. The delay is 0 for a controller and 0.1 seconds
							// otherwise, and it only matters on the path without a Selectable,
							// where a child MainUIButtonHandler's coroutine is started.
							if (controllerUsed || !inputHandler.MouseTakenControl)
							{
								float delay = controllerUsed ? 0f : 0.1f;
								Selectable selectable = this.thisSelectable;
								if (selectable != null)
								{
									selectable.Select();
								}
								else
								{
									MainUIButtonHandler childHandler = this.GetComponentInChildren<MainUIButtonHandler>(true);
									if (childHandler != null)
									{
										this.StartCoroutine(childHandler.SelectNextCoroutine(delay));
									}
								}
							}
						}
					}
				}
			}
			// Toggles that were already on in Start keep the colour they had.
			if (!this.toggleAlreadyOn)
			{
				this.SetButtonBorderColour();
			}
		}
	}

	/// <summary>
	/// The selected colour is used when the element is selected, its toggle is on, or it is outside
	/// a collection and its gridIndex equals the room handler's savedButtonIndex. For example, with
	/// a saved index of 3, the element with gridIndex 3 stays highlighted even after focus leaves
	/// it.
	/// </summary>
	private void SetButtonBorderColour()
	{
		if (this.border != null)
		{
			this.border.color = ((this.selected || (this.toggle != null && this.toggle.isOn) || (!this.inCollection && this.roomPrefabHandler != null && this.roomPrefabHandler.savedButtonIndex == this.gridIndex)) ? this.selectedColor : this.normalColor);
		}
		if (this.featherBorder != null)
		{
			this.featherBorder.color = this.border.color;
		}
	}

	/// <summary>
	/// Unity runs OnEnable before Start, so on the first enable hasButtonHandler and toggle still
	/// hold their defaults. The early returns leave init false, which means these checks run again
	/// on the next enable.
	/// </summary>
	private void OnEnable()
	{
		if (!this.init)
		{
			Selectable selectable = this.GetComponent<Selectable>();
			if (selectable != null && selectable.navigation.mode == Navigation.Mode.Horizontal)
			{
				if (this.hasButtonHandler && this.roomPrefabHandler != null)
				{
					if (this.roomPrefabHandler.GetType() != typeof(QuestsRoomHandler))
					{
						return;
					}
				}
				if (this.toggle != null)
				{
					Transform parent = base.transform.parent;
					if (parent != null)
					{
						Transform grandparent = parent.parent;
						if (grandparent != null)
						{
							if (grandparent.GetComponent<OptionsUIManager>() == null)
							{
								return;
							}
						}
					}
				}
				// Clearing the neighbour lists happens only for horizontal navigation that passed
				// both checks above.
				List<Selectable> objectsOnUp = this.possibleObjectsOnUp;
				if (objectsOnUp != null && objectsOnUp.Count > 0)
				{
					this.possibleObjectsOnUp.Clear();
				}
				List<Selectable> objectsOnRight = this.possibleObjectsOnRight;
				if (objectsOnRight != null && objectsOnRight.Count > 0)
				{
					this.possibleObjectsOnRight.Clear();
				}
				List<Selectable> objectsOnLeft = this.possibleObjectsOnLeft;
				if (objectsOnLeft != null && objectsOnLeft.Count > 0)
				{
					this.possibleObjectsOnLeft.Clear();
				}
				List<Selectable> objectsOnDown = this.possibleObjectsOnDown;
				if (objectsOnDown != null && objectsOnDown.Count > 0)
				{
					this.possibleObjectsOnDown.Clear();
				}
				this.init = true;
			}
		}
	}

	/// <summary>
	/// During a mass disable the selected flag is dropped. Otherwise the flag is kept and the
	/// border is redrawn, so the element still looks selected when it is re-enabled.
	/// </summary>
	private void OnDisable()
	{
		if (this.selected)
		{
			if (GameManager.Instance.SelectableObjHandler.disabling)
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

	/// <summary>
	/// The normalized position runs from 1 at the top down to 0. With 10 elements, 4 visible rows
	/// and gridIndex 3, it is 1 - 3/6 = 0.5. With one visible row, or when every element fits, it
	/// stays at 1.
	/// </summary>
	private void RepositionScrollRect()
	{
		if (this.scrollRect != null)
		{
			float normalizedPosition = 1f;
			int elementCount = this.gridNumElements;
			if (this.visibleRows > 1 && elementCount > this.visibleRows)
			{
				normalizedPosition = 1f - (float)this.gridIndex / (float)(elementCount - this.visibleRows);
			}
			this.scrollRect.verticalNormalizedPosition = normalizedPosition;
			float height = this.scrollRect.viewport.rect.height;
			RectTransform content = this.scrollRect.content;
			Vector2 anchoredPosition = content.anchoredPosition;
			// The content is never scrolled past its scrollable extent. With a content height of 800
			// and a viewport of 300, anchoredPosition.y is lowered to at most 500.
			float maxY = content.sizeDelta.y - height;
			if (anchoredPosition.y > maxY)
			{
				anchoredPosition.y = maxY;
			}
			content.anchoredPosition = anchoredPosition;
		}
	}

	/// <summary>
	/// On the mouse path selection reruns only if the element is not already selected, which avoids
	/// repeating the scroll and focus work. The other path always reruns it.
	/// </summary>
	public void OnSelect(BaseEventData eventData)
	{
		bool isMouse = eventData.selectedObject == null;
		if (isMouse)
		{
			if (!this.selected)
			{
				this.OnButtonSelected();
			}
		}
		else
		{
			this.OnButtonSelected();
		}
	}

	/// <summary>
	/// The cleared flag makes SetButtonBorderColour fall back to the normal colour unless the
	/// toggle or saved-index rule still applies.
	/// </summary>
	public void OnDeselect(BaseEventData data)
	{
		GameManager gameManager = GameManager.Instance;
		this.selected = false;
		// Skips visual updates during a mass disable, but the selected flag is still cleared
		// first.
		if (gameManager == null || (gameManager != null && !gameManager.SelectableObjHandler.disabling))
		{
			if (this.hasButtonHandler)
			{
				if (this.IsButtonHandlerActive())
				{
					if (this.hasButtonHandler)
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
			if (this.roomPrefabHandler != null)
			{
				Transform transform = base.transform;
				if (transform != null)
				{
					Transform parent = transform.parent;
					if (parent != null)
					{
						// The parent's sibling index is stored as the saved index, and
						// SetButtonBorderColour compares it with gridIndex.
						this.roomPrefabHandler.savedButtonIndex = parent.GetSiblingIndex();
					}
				}
			}
		}
	}

	/// <summary>
	/// A mouse cancel fills selectedObject with this object. The back action only applies to a
	/// MainUIButtonHandler inside an active ShowPageScreen. There it switches on a grouped toggle
	/// when IsButtonHandlerSelected is false, meaning the main handler is not active and enabled.
	/// Otherwise it invokes the page screen's back button.
	/// </summary>
	public void OnCancel(BaseEventData eventData)
	{
		bool isMouse = eventData.selectedObject == null;
		if (isMouse)
		{
			eventData.selectedObject = base.gameObject;
		}
		if (this.simpleUiHighlighter != null)
		{
			this.simpleUiHighlighter.MouseHovering = isMouse;
		}
		if (!this.ignoreBackAction)
		{
			if (this.mainUiButtonHandler != null)
			{
				ShowPageScreen pageScreen = base.GetComponentInParent<ShowPageScreen>();
				if (pageScreen != null)
				{
					if (pageScreen.gameObject.activeInHierarchy)
					{
						Toggle handlerToggle = this.mainUiButtonHandler.GetComponent<Toggle>();
						if (handlerToggle != null && handlerToggle.group != null && !this.IsButtonHandlerSelected())
						{
							handlerToggle.isOn = true;
						}
						else
						{
							((EditInfoScreen)((object)pageScreen)).BackButton.onClick.Invoke();
						}
					}
				}
			}
		}
		// With the back action ignored, a mouse cancel reselects this element instead.
		if (this.ignoreBackAction && isMouse)
		{
			this.OnSelect(eventData);
		}
	}

	/// <summary>
	/// Steps run in a fixed order. First the mouse state is marked, then the parent's
	/// MainUIButtonHandler takes precedence over this object's own. Mouse clicks turn off a pending
	/// submit sound once and are routed to that handler's OnSelect with
	/// ValueChangeExecutor.disableClick set.
	/// </summary>
	public void OnSubmit(BaseEventData eventData)
	{
		bool isMouse = eventData.selectedObject == null;
		if (isMouse)
		{
			eventData.selectedObject = base.gameObject;
			ValueChangeExecutor valueChangeExecutor = base.GetComponent<ValueChangeExecutor>();
			if (valueChangeExecutor != null)
			{
				valueChangeExecutor.mouseClickExecution = true;
			}
		}
		if (this.simpleUiHighlighter != null)
		{
			this.simpleUiHighlighter.MouseHovering = isMouse;
		}
		Transform transform = base.transform;
		MainUIButtonHandler buttonHandler = ((transform != null && transform.parent != null) ? transform.parent.GetComponent<MainUIButtonHandler>() : null) ?? this.mainUiButtonHandler;
		if (buttonHandler != null)
		{
			if (buttonHandler.DisableSubmitSoundEffect && isMouse)
			{
				buttonHandler.DisableSubmitSoundEffect = false;
				MainMenuSceneManager edgeInformation = buttonHandler.edgeInformation;
				if (edgeInformation != null)
				{
					edgeInformation.SoundEffect = false;
				}
			}
			if (this.ignoreBackAction && isMouse)
			{
				this.OnSelect(eventData);
			}
			if (isMouse)
			{
				ValueChangeExecutor.disableClick = true;
				buttonHandler.OnSelect(eventData);
			}
		}
		// A popup highlighter in assignment mode confirms on submit.
		PopupSelectorHighlighter popupHighlighter = base.GetComponent<PopupSelectorHighlighter>();
		if (popupHighlighter != null && popupHighlighter.assignmentMode)
		{
			popupHighlighter.CallConfirm();
		}
		Transform thisTransform = base.transform;
		if (thisTransform != null)
		{
			// This lookup includes the object itself. The fallback starts from the parent and
			// includes inactive objects; it asks that handler to select a new button instead of
			// forwarding the submit.
			RoomPrefabHandler roomPrefabHandler = thisTransform.GetComponentInParent<RoomPrefabHandler>();
			if (roomPrefabHandler != null)
			{
				roomPrefabHandler.OnSubmit(eventData);
			}
			else
			{
				GameObject parentObject = (thisTransform.parent != null) ? thisTransform.parent.gameObject : null;
				if (parentObject != null)
				{
					roomPrefabHandler = parentObject.GetComponentInParent<RoomPrefabHandler>(true);
				}
				if (roomPrefabHandler != null)
				{
					roomPrefabHandler.SelectNewButton(false, 0f);
				}
			}
		}
		// Only elements with a SimpleUiHighlighter perform their own action. The first component
		// found wins: a toggle is flipped, a button is clicked, a value change is executed, or a
		// dropdown is opened.
		if (this.simpleUiHighlighter != null)
		{
			Toggle toggle = base.GetComponent<Toggle>();
			if (toggle != null)
			{
				toggle.isOn = !toggle.isOn;
			}
			else
			{
				Button button = base.GetComponent<Button>();
				if (button != null)
				{
					button.onClick.Invoke();
				}
				else
				{
					ValueChangeExecutor valueChangeExecutor = base.GetComponent<ValueChangeExecutor>();
					if (valueChangeExecutor != null)
					{
						valueChangeExecutor.ExecuteValueChange();
					}
					else
					{
						TMP_Dropdown dropdown = base.GetComponent<TMP_Dropdown>();
						if (dropdown != null)
						{
							dropdown.Show();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True if any cached handler is active and enabled. Because Start caches at most one handler,
	/// this effectively checks that one.
	/// </summary>
	private bool IsButtonHandlerActive()
	{
		MainUIButtonHandler mainUiButtonHandler = this.mainUiButtonHandler;
		if (mainUiButtonHandler != null && mainUiButtonHandler.isActiveAndEnabled)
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

	/// <summary>
	/// Matches IsButtonHandlerActive except for the last case, where the highlighter must report
	/// IsHighlighted rather than just being active.
	/// </summary>
	private bool IsButtonHandlerSelected()
	{
		MainUIButtonHandler mainUiButtonHandler = this.mainUiButtonHandler;
		if (mainUiButtonHandler != null && mainUiButtonHandler.isActiveAndEnabled)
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
