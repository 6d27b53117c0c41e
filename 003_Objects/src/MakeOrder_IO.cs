using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Utilities;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

// ReSharper disable ArrangeObjectCreationWhenTypeEvident
// ReSharper disable IteratorNeverReturns
// ReSharper disable ArrangeObjectCreationWhenTypeNotEvident

public class MakeOrder_IO : TaskPanel, GamepadTaskHelper.IGamepadTask, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {
	public enum SlotType {
		Order,
		AddButton,
		Basket,
		Other,
	}

	private enum WinConditionState {
		Undefined,
		Uncomplete,
		Win,
		Lose,
	}

	[Serializable]
	private struct Ingredient {
		private int id;
		public Sprite visualInOrder;
		public Sprite visualOnInteractiveUI;
		public Sprite visual;
		public Sprite visualVariant;
		public int[] possibleSlotIds;

		public void Init(int _id) {
			id = _id;
		}

		public int GetId() {
			return id;
		}
	}

	[Serializable]
	private struct Basket {
		public EventTrigger UIInteraction;
		public List<SlotReference> list;

		public void Disable() {
			for (int i = 0; i < list.Count; i++) {
				if (list[i].GetSlotType() == SlotType.Order) continue;
				list[i].Disable();
			}
		}
	}

	[Serializable]
	private struct SlotReference {
		[SerializeField]
		private SlotType type;
		[SerializeField]
		private GameObject root;
		[SerializeField]
		private Image visual;
		private Ingredient? ingredient;
		public Image Visual => visual;
		public Ingredient? Ingredient => ingredient;

		public void PreEnable() {
			root.SetActive(true);
		}
		public void Enable(Ingredient? _ingredient, Sprite _sprite) {
			if (_ingredient == null || _sprite == null) return;
			ingredient = _ingredient;
			visual.sprite = _sprite;
			visual.gameObject.SetActive(true);
			visual.DOFade(1, 0.5f, 0, 0);
			visual.rectTransform.transform.localPosition = Vector3.zero;
		}
		public void Disable() {
			if (type == SlotType.Order) visual.DOFade(0.25f, 0.5f, 0, 1);
			else visual.sprite = null;
			ingredient = null;
		}
		public SlotType GetSlotType() {
			return type;
		}
	}

	[Serializable]
	private struct ActiveSlot {
		private bool isValid;
		private Ingredient? data;
		private SlotReference? reference;

		public ActiveSlot(SlotReference _reference, Ingredient? _data, bool useVariant, bool _isValid) {
			isValid = _isValid;
			data = _data;
			reference = _reference;
		}

		public static ActiveSlot Prepared(SlotReference _reference) {
			return new ActiveSlot(_reference, null, false, false);
		}

		public bool IsValid() {
			return isValid;
		}

		public int GetId() {
			return data?.GetId() ?? -1;
		}

		public bool IsCorrespondingTo(ActiveSlot _slot) {
			if (!isValid) return false;
			if (_slot.GetId() == -1) {
				return GetReference()?.GetSlotType() == SlotType.Order;
			}
			return _slot.GetReference()?.GetSlotType() != SlotType.Basket 
			       && GetReference()?.GetSlotType() != SlotType.Basket 
			       && GetId() == _slot.GetId();
		}

		public SlotReference? GetReference() {
			return reference;
		}
	}

	[Serializable]
	private class InteractiveSlotReference {
		[SerializeField]
		private SlotType type;
		[SerializeField]
		private int slotId;
		[SerializeField]
		private EventTrigger UIInteraction;
		[SerializeField] 
		private Image image;
		[SerializeField]
		private Image highlight;

		public void Enable(Sprite _sprite) {
			image.sprite = _sprite;
			image.SetAlpha(1);
			image.DOFade(0.5f, 0.25f, 0, 0, false, true);
			image.gameObject.SetActive(true);
			highlight.DOFade(0, 0.25f, 0, 0, false, true);
			highlight.gameObject.SetActive(true);
		}
		public void Disable() {
			highlight.DOFade(0, 0.25f, 0, 0, false, true).Callback(() => {
				highlight.gameObject.SetActive(false);
			});
			image.DOFade(0, 0.25f, 0, 0, false, true).Callback(() => {
				image.gameObject.SetActive(false);
			});
		}

		public int GetSlotId() {
			return slotId;
		}

		public SlotType GetSlotType() {
			return type;
		}

		public EventTrigger GetUIInteraction() {
			return UIInteraction;
		}
	}

	[Serializable]
	private class ActiveInteractiveSlot {
		private Ingredient? data;
		private InteractiveSlotReference reference;
		public ActiveInteractiveSlot(InteractiveSlotReference _reference, Ingredient? _data, Action<Ingredient, InteractiveSlotReference> _onInteraction) {
			data = _data;
			reference = _reference;

			reference.GetUIInteraction().triggers.Clear();
			EventTrigger.Entry entry;

			entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback.AddListener(_ => {
				_onInteraction(data.Value, reference);
			});

			reference.GetUIInteraction().triggers.Add(entry);
		}

	}

	[Serializable]
	private class DraggableItemReference {
		[SerializeField]
		private RectTransform moveTransform;
		[SerializeField]
		private Image image;
		private bool isUsingVariant;

		public void Enable(Sprite _sprite, bool _isUsingVariant = false) {
			isUsingVariant = _isUsingVariant;
			image.sprite = _sprite;
			image.gameObject.SetActive(true);
		}

		public void Disable() {
			image.gameObject.SetActive(false);
			image.transform.localPosition = Vector3.zero;
		}

		public void Release() {
			image.transform.localPosition = Vector3.zero;
		}

		public RectTransform GetMoveTransform() {
			return moveTransform;
		}

		public bool IsUsingVariant() {
			return isUsingVariant;
		}
	}

	[SeparatorAttribute("Refs", true)]
    
	[SerializeField]
	protected RectTransform mainFrame;

	[SerializeField]
	private GamepadTaskHelper gamepadSelectionHelper;

	[SerializeField]
	private GamepadCursor gamepadCursor;

	[SeparatorAttribute("Database", true)]
	
	[SerializeField]
	private Ingredient[] ingredients;

	[SerializeField]
	private SlotReference[] orderElements;

	[SerializeField]
	private InteractiveSlotReference[] interactables;

	[SerializeField]
	private List<Basket> baskets;

	[SerializeField]
	private DraggableItemReference[] handsElements;

	[SerializeField]
	private bool useGrabberImage;

	[SerializeField]
	private Image grabberImage;

	[SerializeField]
	private Sprite[] grabberStates;
    
	[SeparatorAttribute("Tweaks", true)]

	[SerializeField]
	private RectOffset limitCanvasOffset;

	[SerializeField, MinMaxRange(1,7)]
	private MinMaxRangeInt orderLength;

	[SerializeField, UnityEngine.Min(1)]
	private int maxOccurrenceOrderDuplicates;

	[SerializeField]
	private bool useRandomIngredientInteractableSlot;

	[SeparatorAttribute("Visual", true)]
	
	[SerializeField]
	private Vector2 shiftPowerOnRelease;

	[SerializeField]
	private float animationDurationBumpIn;

	[SerializeField]
	private float animationDurationBumpOut;

	[SerializeField]
	private Vector2 animationOffsetBump;

	[SerializeField]
	private AnimationCurve animationCurveBumpIn;

	[SerializeField]
	private AnimationCurve animationCurveBumpOut;


	[SeparatorAttribute("Audio", true)]

	[SerializeField]
	private FastSFXGroup sfx;

	private Canvas canvas;

	private List<ActiveSlot> activeOrder;
	private List<ActiveInteractiveSlot> activeInteractables;
	private List<List<ActiveSlot>> activeBaskets;

	private int handIndex;
	private Vector2 inputPosition;
	private Ingredient? selectedIngredient;
	private DraggableItemReference hand;
	private bool preventNextGamepadInput;

	// ##############################################################

	protected override void OnEnable() {
		base.OnEnable();
		Initialize();
	}

	private void OnDisable() {
		Clean();
	}

	private void Initialize() {
		preventNextGamepadInput = false;
		canvas = GetComponentInParent<Canvas>();

		for (int i = 0; i < orderElements.Length; i++) {
			orderElements[i].PreEnable();
			orderElements[i].Visual.gameObject.SetActive(false);
		}
		for (int i = 0; i < interactables.Length; i++) {
			interactables[i].Disable();
		}
		for (int i = 0; i < baskets.Count; i++) {
			for (int j = 0; j < baskets[i].list.Count; j++) {
				if (baskets[i].list[j].GetSlotType() == SlotType.Order) continue;
				baskets[i].list[j].PreEnable();
				baskets[i].list[j].Visual.gameObject.SetActive(false);
			}
		}
        
		for (int i = 0; i < handsElements.Length; i++) {
			handsElements[i].Disable();
		}

		for (int i = 0; i < ingredients.Length; i++) {
			ingredients[i].Init(i);
		}

		GenerateOrder();
		GenerateInteractables();

		activeBaskets = new List<List<ActiveSlot>>();
		for (int i = 0; i < baskets.Count; i++) {
			List<ActiveSlot> _list = new List<ActiveSlot>();
			for (int j = 0; j < baskets[i].list.Count; j++) {
				_list.Add(ActiveSlot.Prepared(baskets[i].list[j]));
			}
			activeBaskets.Add(_list);
		}

		for (int i = 0; i < baskets.Count; i++) {
			int index = i;
			EventTrigger.Entry entry;

			entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerClick;
			entry.callback.AddListener(_ => {
				OnRelease(index);
			});

			baskets[i].UIInteraction.triggers.Add(entry);
		}

		selectedIngredient = null;

		for (int i = 0; i < sfx.audioSources.Length; i++) {
			sfx.audioSources[i].volume = sfx.initialVolume * Data.Services.Get<MixerManager>().volumeFx;
		}

		grabberImage.sprite = grabberStates[(int)WinConditionState.Undefined];

		SetGamepad(false, false);
	}

	private void Clean() {
		for (int i = 0; i < interactables.Length; i++) {
			interactables[i].GetUIInteraction().triggers.Clear();
		}
		for (int i = 0; i < baskets.Count; i++) {
			baskets[i].UIInteraction.triggers.Clear();
		}
	}
	
	private void GenerateOrder() {
		activeOrder = new List<ActiveSlot>();
		int orderLength = Random.Range(this.orderLength.Min, this.orderLength.Max + 1);
		for (int i = 0; i < orderLength; i++) {
			int random = Random.Range(0, ingredients.Length);
			if (activeOrder.Exists(_activeSlot => _activeSlot.IsValid() && _activeSlot.GetId() == random) && activeOrder.Count(_activeSlot => _activeSlot.IsValid() && _activeSlot.GetId() == random) >= maxOccurrenceOrderDuplicates) {
				i--;
				continue;
			}
			ActiveSlot _activeSlot = new ActiveSlot(orderElements[i], ingredients[random], false, true);
			activeOrder.Add(_activeSlot);
		}
		for (int i = 0; i < orderElements.Length; i++) {
			if (i >= activeOrder.Count) continue;
			Sprite _sprite = null;
			int index = activeOrder[i].GetId();
			if (index >= 0 && index < ingredients.Length) {
				_sprite = ingredients[index].visualInOrder;
			}
			orderElements[i].Enable(ingredients[index], _sprite);
			orderElements[i].Visual.gameObject.SetActive(true);
		}
	}

	private void GenerateInteractables() {
		activeInteractables = new List<ActiveInteractiveSlot>();
		for (int i = 0; i < interactables.Length; i++) {
			int random = this.useRandomIngredientInteractableSlot ? Random.Range(0, ingredients.Length) : interactables[i].GetSlotId();
			if (this.useRandomIngredientInteractableSlot) {
				List<int> possibleIds = new List<int>();
				for (int k = 0; k < ingredients.Length; k++) {
					if (ingredients[k].possibleSlotIds == null) continue;
					if (Array.IndexOf(ingredients[k].possibleSlotIds, interactables[i].GetSlotId()) < 0) continue;
					possibleIds.Add(k);
				}
				if (possibleIds.Count > 0) random = possibleIds[Random.Range(0, possibleIds.Count)];
			}
			Ingredient? _data = null;
			Sprite _sprite = null;
			if (random >= 0 && random < ingredients.Length) {
				_data = ingredients[random];
				_sprite = ingredients[random].visualOnInteractiveUI;
			}
			ActiveInteractiveSlot _activeSlot = new ActiveInteractiveSlot(interactables[i], _data, OnSelect);
			activeInteractables.Add(_activeSlot);
			interactables[i].Enable(_sprite);
		}
	}

	private void PrepareBasket() {
		for (int j = 0; j < baskets.Count; j++) {
			baskets[j].Disable();
			for (int k = 0; k < activeBaskets[j].Count; k++) {
				activeBaskets[j][k] = ActiveSlot.Prepared(baskets[j].list[k]);
			}
		}
	}
	
	private void OnSelect(Ingredient _data, InteractiveSlotReference reference) {
		ISfxHandler.StaticVariation(sfx, 1);
		selectedIngredient = _data;
		handIndex = 0;

		grabberImage.sprite = grabberStates[(int)WinConditionState.Uncomplete];
		if (useGrabberImage) {
			grabberImage.transform.SetAsLastSibling();
		}
		
		if (gamepadSelectionHelper != null) {
			if (gamepadSelectionHelper.Exists()) {
				if (gamepadSelectionHelper.gamepad != null) {
					gamepadSelectionHelper.gamepad.useCursor = true;
					gamepadSelectionHelper.gamepad.useNavigation = reference.GetSlotType() != SlotType.AddButton;
				}
			} else {
				if (gamepadCursor != null) {
					gamepadCursor.useCursor = true;
				}
			}
		} else {
			if (gamepadCursor != null) {
				gamepadCursor.useCursor = true;
			}
		}
		
		for (int i = 0; i < handsElements.Length; i++) {
			if (i == handIndex) continue;
			handsElements[i].Disable();
		}
		if (selectedIngredient == null) return;
		hand = handsElements[handIndex];
		int index = selectedIngredient.Value.GetId();
		if (index >= 0 && index < ingredients.Length) {
			Sprite _sprite = ingredients[index].visual;
			if (reference.GetSlotType() == SlotType.Basket) {
				
				if (ingredients[index].visualVariant != null) {
					_sprite = ingredients[index].visualVariant;
					hand.Enable(_sprite, true);
				} else hand.Enable(_sprite);
				
			} else hand.Enable(_sprite);
		}
	}

	public void OnRelease(int _index) {
		if (hand == null || selectedIngredient == null) return;
		for (int i = 0; i < activeBaskets[_index].Count; i++) {
			if (activeBaskets[_index][i].IsValid()) continue;
			if (!AreRectOverlapping(hand.GetMoveTransform(), baskets[_index].list[i].Visual.rectTransform)) continue;
			int index = selectedIngredient.Value.GetId();
			if (index >= 0 && index < ingredients.Length) {
				SlotReference _slot = baskets[_index].list[i];
				_slot.Enable(ingredients[index], ingredients[index].visualVariant == null ? ingredients[index].visual : ingredients[index].visualVariant);
				baskets[_index].list[i] = _slot;
			} else continue;
			sfx.audioSources[0].Play();
			SetGamepad(false, false);
			activeBaskets[_index][i] = new ActiveSlot(baskets[_index].list[i], selectedIngredient, handsElements[handIndex].IsUsingVariant(), true);

			if (useGrabberImage) {
				UpdateGrabber(false);
			}
			CheckWinCondition();
			if (GetComponent<RectTransform>() != null) {
				GetComponent<RectTransform>().DOAnchorPos(GetComponent<RectTransform>().anchoredPosition + animationOffsetBump, animationDurationBumpIn)
				.SetCallback(_ => {
					GetComponent<RectTransform>().DOAnchorPos(GetComponent<RectTransform>().anchoredPosition - animationOffsetBump, animationDurationBumpOut)
						.SetCallback(null);
				});
			}
			StartCoroutine(C_BumpAnimation(baskets[_index].list[i], animationOffsetBump));
			break;
		}

		selectedIngredient = null;
		for (int i = 0; i < handsElements.Length; i++) {
			handsElements[i].Release();
			handsElements[i].Disable();
		}
	}

	private void SetGamepad(bool _useNavigation, bool _useCursor) {
		if (gamepadSelectionHelper == null || gamepadSelectionHelper.gamepad == null) return;
		gamepadSelectionHelper.gamepad.useNavigation = _useNavigation;
		gamepadSelectionHelper.gamepad.useCursor = _useCursor;
	}

	IEnumerator C_BumpAnimation(SlotReference? _bumpedSlot, Vector2 _offset) {
		#if UNITY_EDITOR
		long n = Data.Get<TimeManager>().GetTimestamp();
		#endif
		if (_bumpedSlot.HasValue) {
			RectTransform transform = _bumpedSlot.Value.Visual.rectTransform;
			Vector2 originalPos = transform.anchoredPosition;
			Utility.DelayAction(this, animationDurationBumpIn, () => {
				transform.DOAnchorPos(originalPos + shiftPowerOnRelease, animationDurationBumpOut)
				.SetEase(animationCurveBumpOut)
				.SetUpdate(true);
			});
			for (float k = 0; k < (animationDurationBumpIn + animationDurationBumpOut); k += Time.deltaTime) {
				if (_bumpedSlot.Value.Ingredient != null) {
					int index = _bumpedSlot.Value.Ingredient.Value.GetId();
					if (index >= 0 && index < ingredients.Length) {
						transform.anchoredPosition = originalPos + shiftPowerOnRelease * animationCurveBumpIn.Evaluate(k / animationDurationBumpIn) + _offset * (1 - animationCurveBumpIn.Evaluate(k / animationDurationBumpIn));
						transform.localScale = new Vector3(1 + animationCurveBumpIn.Evaluate(k / animationDurationBumpIn), 1 - animationCurveBumpIn.Evaluate(k / animationDurationBumpIn), 1);
					}
				}
				yield return null;
			}
			transform.anchoredPosition = originalPos;
			transform.localScale = Vector3.one;
		}
		
		#if UNITY_EDITOR
		Data.Get<TimeManager>().DebugFunctionTimestamp(n, nameof(C_BumpAnimation));
		#endif
		yield return null;
	}

	private void Update() {
		if (BrivelioMode.Active && Input.GetMouseButtonDown(0)) {
			SetGamepad(false, false);
			return;
		}
		bool useMousePosition = !BrivelioMode.Active;
		if (useMousePosition) inputPosition = Input.mousePosition;
		UpdateHandPosition();

		if (useGrabberImage) {
			if (hand == null || selectedIngredient == null) {
				UpdateGrabber(false);
			} else {
				if (gamepadCursor != null 
				    ? gamepadCursor.isActiveAndEnabled 
				    : gamepadSelectionHelper != null && gamepadSelectionHelper.gamepad != null && gamepadSelectionHelper.isActiveAndEnabled
				      && gamepadSelectionHelper.gamepad.useCursor 
				      && !gamepadSelectionHelper.gamepad.useNavigation) UpdateGrabber(false);
				else UpdateGrabber(true);
			}
		}
	}
	
	private void UpdateHandPosition() {
		RectTransform mouseFollow = hand == null ? grabberImage.rectTransform : hand.GetMoveTransform();
		if (mouseFollow == null) return;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, inputPosition, canvas.worldCamera, out Vector2 pos);
		mouseFollow.localPosition = pos;
	}

	private void UpdateGrabber(bool _useHeldSprite) {
		grabberImage.sprite = grabberStates[_useHeldSprite
			? CountActiveBasketLength() >= activeOrder.FindAll(_activeSlot => _activeSlot.IsValid()).Count
				? (int)WinConditionState.Win
				: (int)WinConditionState.Uncomplete
			: (int)WinConditionState.Undefined];
		grabberImage.gameObject.SetActive(true);
				
		grabberImage.transform.localPosition = Vector3.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(mainFrame as RectTransform, grabberImage.transform.position, canvas.worldCamera, out Vector2 posSlots);
		grabberImage.transform.localPosition = posSlots;
	}
	
	private void CheckWinCondition() {
		int length = activeOrder.FindAll(_activeSlot => _activeSlot.IsValid()).Count;
		int y = 0;
		HashSet<Vector2Int> used = new HashSet<Vector2Int>();
		for (int i = 0; i < activeOrder.Count; i++) {
			if (!activeOrder[i].IsValid()) continue;
			bool found = false;
			for (int j = 0; j < activeBaskets.Count && !found; j++) {
				for (int k = 0; k < activeBaskets[j].Count; k++) {
					if (used.Contains(new Vector2Int(j, k))) continue;
					if (!activeBaskets[j][k].IsValid() || !activeBaskets[j][k].IsCorrespondingTo(activeOrder[i])) continue;
					used.Add(new Vector2Int(j, k));
					y++;
					found = true;
					break;
				}
			}
		}
		if (y >= length) {
			// Won
			ISfxHandler.StaticVariation(sfx, 2);
			Utility.DelayAction(this, sfx.sounds[2].clip.length, () => {
				isLocked = false;
				
				if (gamepadSelectionHelper != null 
				    && gamepadSelectionHelper.Exists() 
				    && gamepadSelectionHelper.gamepad != null 
				    && gamepadSelectionHelper.gamepad.useNavigation) gamepadSelectionHelper.gamepad.useNavigation = false;
				
				taskManager.RequestEndTaskSuccess();
			});
		}
	}

	private int CountActiveBasketLength() {
		int length = 0;
		for (int i = 0; i < activeOrder.Count; i++) {
			if (!activeOrder[i].IsValid()) continue;
			for (int j = 0; j < activeBaskets.Count; j++) {
				if (activeBaskets[j].Exists(_activeSlot => _activeSlot.IsValid() && _activeSlot.IsCorrespondingTo(activeOrder[i]))) {
					length++;
				}
			}
		}
		return length;
	}

	// =============================================================================

	public void OnGamepadConnected() {
		SetGamepad(true, true);
	}

	public void OnGamepadDisconnect() {
		SetGamepad(false, false);
	}

	public void OnGamepadSelect(int _index, GamepadHelper _item) {}

	public void OnGamepadDisconnected(bool closingPanel) {
		SetGamepad(false, false);
	}

	public void OnGamepadUpdate() { }

	private bool AreRectOverlapping(RectTransform _rectA, RectTransform _rectB) {
		Vector2 sizeA = Vector2.Scale(_rectA.rect.size, _rectA.lossyScale);
		Vector2 sizeB = Vector2.Scale(_rectB.rect.size, _rectB.lossyScale);
		Rect rect1 = new Rect((Vector2)_rectA.position - Vector2.Scale(sizeA, _rectA.pivot), sizeA);
		Rect rect2 = new Rect((Vector2)_rectB.position - Vector2.Scale(sizeB, _rectB.pivot), sizeB);

		return rect1.Overlaps(rect2);
	}

	public MakeOrder_IO() { }
}
