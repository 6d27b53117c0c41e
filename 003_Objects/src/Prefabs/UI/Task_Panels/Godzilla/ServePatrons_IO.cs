/*
 * Runs a serving minigame panel: after a delay a random recipe is shown, the player picks an
 * ingredient (pointer entering its trigger or a gamepad selection) and drags it above a drop slot
 * to add it, and each frame the current order compares the added ids with the recipe. Ingredient
 * ids are numeric strings that double as child indexes in the note slots and as positions in the
 * ingredients list. OnEnable runs Initialize, which wires every EventTrigger and schedules the
 * first order; OnDisable stops the coroutines. Once the order reaches Success or Fail, the task is
 * reported finished through TaskManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Godzilla;

public class ServePatrons_IO : DraggableTaskPanel, GamepadTaskHelper.IGamepadTask
{
	[Serializable]
	public class Order
	{
		/// <summary>
		/// State defaults to Pending, the zero value, so a new Order is ignored by Update until
		/// GenerateOrderCoroutine sets InProgress.
		/// </summary>
		public enum State
		{
			Pending,
			InProgress,
			Success,
			Fail
		}

		public RecipeData recipe;

		public State state;

		public void SetRecipe(RecipeData recipe)
		{
			this.recipe = recipe;
		}

		/// <summary>
		/// Leaves the state unchanged while any recipe ingredient is still missing; once all are
		/// present it becomes Success if no extra id was added, else Fail. With recipe {"0","2"}:
		/// {"0"} stays InProgress, {"2","0"} is Success, {"0","1","2"} is Fail.
		/// </summary>
		public void Update(List<string> ingredients)
		{
			if (state != State.InProgress)
			{
				return;
			}
			bool allInRecipe = true;
			foreach (string ingredient in recipe.ingredients)
			{
				if (ingredients.Find((string x) => x == ingredient) == null)
				{
					return;
				}
			}
			foreach (string ingredient in ingredients)
			{
				if (recipe.ingredients.Find((string x) => x == ingredient) == null)
				{
					allInRecipe = false;
					break;
				}
			}
			state = (allInRecipe ? State.Success : State.Fail);
		}
	}

	[Serializable]
	public struct IngredientData
	{
		public string id;

		public Sprite spritePicked;

		public Sprite spriteDropped;

		public Sprite recipeSprite;

		public AudioClip dropSound;
	}

	[Serializable]
	public struct DropIngredientSlot
	{
		public EventTrigger eventTrigger;

		public RectTransform rectTransform;
	}

	/// <summary>
	/// The field holding this struct is mutated in place by Initialize, so the stored ingredientId
	/// is the one DropIngredient reads back.
	/// </summary>
	[Serializable]
	public struct DraggableIngredient
	{
		public RectTransform rectTransform;

		public Image ingredientImage;

		private string ingredientId;

		public string IngredientId => ingredientId;

		/// <summary>
		/// Sets the dropped sprite and hides the object; PickIngredient then overrides the sprite
		/// with spritePicked.
		/// </summary>
		public void Initialize(IngredientData ingredient)
		{
			ingredientId = ingredient.id;
			ingredientImage.sprite = ingredient.spriteDropped;
			Disable();
		}

		public void Enable()
		{
			rectTransform.gameObject.SetActive(value: true);
		}

		public void Disable()
		{
			rectTransform.gameObject.SetActive(value: false);
		}
	}

	[Serializable]
	public struct RecipeData
	{
		public string id;

		public Sprite sprite;

		public List<string> ingredients;
	}

	[SerializeField]
	private GamepadTaskHelper gamepadSelectionHelper;

	[Header("Data")]
	[SerializeField]
	private List<IngredientData> ingredients;

	[SerializeField]
	private List<RecipeData> recipes;

	[Header("UI")]
	[SerializeField]
	private EventTrigger[] ingredientTriggers;

	[SerializeField]
	private Image speechBubbleImage;

	[SerializeField]
	private Image orderImage;

	[SerializeField]
	private RectTransform assembleArea;

	[SerializeField]
	private DropIngredientSlot dropIngredientSlot;

	[SerializeField]
	private Image finalFoodImage;

	[SerializeField]
	private TextMeshProUGUI ordersLeftToServe;

	[SerializeField]
	private DraggableIngredient draggableIngredient;

	[SerializeField]
	private Image[] noteIngredients;

	[SerializeField]
	private GameObject[] completedNoteIngredients;

	[SerializeField]
	private GameObject ingredientsNote;

	[Header("Sound")]
	[SerializeField]
	private AudioClip eatSound;

	private Order currentOrder;

	/// <summary>
	/// Used here only in the counter text, which Initialize writes as "Orders: 0/2".
	/// </summary>
	private const int ORDER_TOTAL_COUNT = 2;

	private int succeededOrders;

	/// <summary>
	/// Ids added in order, without duplicates; position k here maps to note slot k.
	/// </summary>
	private List<string> currentIngredients = new List<string>();

	/// <summary>
	/// Child 0 of each note slot, cached by Initialize; its parent is the slot, which is how other
	/// methods reach that slot's other children.
	/// </summary>
	private Image[] currentIngredientImages;

	private Coroutine generateOrderCoroutine;

	private Coroutine assembleIngredientsCoroutine;

	private DraggableItem draggableItem;

	private bool isIngredientPicked;

	/// <summary>
	/// The right stick moves the dragged ingredient vertically by 25 units per unit of deflection,
	/// with x pinned to 0, so a gamepad can lift it above the drop slot.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		Initialize();
		gamepadSelectionHelper.OnEnable(rightStickScroll: true);
		gamepadSelectionHelper.OnRightStickScroll += delegate(float deflection)
		{
			draggableIngredient.rectTransform.anchoredPosition =
				new Vector2(0.0f, draggableIngredient.rectTransform.anchoredPosition.y + deflection * 25f);
		};
	}

	private void OnDisable()
	{
		Clean();
		gamepadSelectionHelper.OnDisable();
	}

	/// <summary>
	/// The order is checked every frame against currentIngredients; resetting to Pending afterwards
	/// keeps FinishTask from firing again on the next frame.
	/// </summary>
	private void Update()
	{
		if (currentOrder != null)
		{
			currentOrder.Update(currentIngredients);
			if (currentOrder.state == Order.State.Success || currentOrder.state == Order.State.Fail)
			{
				if (currentOrder.state == Order.State.Success)
				{
					SoundPlayer.PlayAudioClip(eatSound, gameObject.transform.position.x);
				}
				FinishTask();
				// Finished once: the order stops being checked.
				currentOrder.state = Order.State.Pending;
			}
		}
	}

	/// <summary>
	/// Triggers are cleared before entries are added, so running this again on each enable does not
	/// stack listeners on the same EventTriggers.
	/// </summary>
	private void Initialize()
	{
		generateOrderCoroutine = null;
		isIngredientPicked = false;
		succeededOrders = 0;
		currentOrder = new Order();
		ordersLeftToServe.text = "Orders: " + succeededOrders + "/" + ORDER_TOTAL_COUNT;
		// Every child of each slot is hidden first, then only child 0 is shown and cached.
		currentIngredientImages = new Image[noteIngredients.Length];
		for (int i = 0; i < noteIngredients.Length; i++)
		{
			for (int j = 0; j < noteIngredients[i].transform.childCount; j++)
			{
				noteIngredients[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}
		for (int k = 0; k < currentIngredientImages.Length; k++)
		{
			noteIngredients[k].transform.GetChild(0).gameObject.SetActive(true);
			currentIngredientImages[k] =
				noteIngredients[k].transform.GetChild(0).GetComponent<Image>();
		}

		for (int l = 0; l < completedNoteIngredients.Length; l++)
		{
			completedNoteIngredients[l].SetActive(false);
		}

		// Dragging the finished food finishes the task; hovering swaps in the current recipe's
		// sprite and leaving restores the order sprite.
		EventTrigger foodTrigger = finalFoodImage.gameObject.GetComponent<EventTrigger>();
		if (foodTrigger == null)
		{
			foodTrigger = finalFoodImage.gameObject.AddComponent<EventTrigger>();
		}
		foodTrigger.triggers.Clear();
		EventTrigger.Entry dragEntry = new EventTrigger.Entry();
		dragEntry.eventID = EventTriggerType.Drag;
		dragEntry.callback.AddListener(delegate { FinishTask(); });
		foodTrigger.triggers.Add(dragEntry);
		EventTrigger.Entry enterEntry = new EventTrigger.Entry();
		enterEntry.eventID = EventTriggerType.PointerEnter;
		enterEntry.callback.AddListener(delegate { finalFoodImage.sprite = currentOrder.recipe.sprite; });
		foodTrigger.triggers.Add(enterEntry);
		EventTrigger.Entry exitEntry = new EventTrigger.Entry();
		exitEntry.eventID = EventTriggerType.PointerExit;
		exitEntry.callback.AddListener(delegate { finalFoodImage.sprite = orderImage.sprite; });
		foodTrigger.triggers.Add(exitEntry);

		draggableItem = new DraggableItem(draggableIngredient.rectTransform.gameObject,
			GetComponent<Canvas>());
		// Loops over ingredients.Count while indexing ingredientTriggers, so there must be at
		// least as many triggers as ingredients; the per-iteration copy keeps each listener bound
		// to its own ingredient.
		for (int n = 0; n < ingredients.Count; n++)
		{
			EventTrigger ingredientTrigger = ingredientTriggers[n];
			ingredientTrigger.triggers.Clear();
			EventTrigger.Entry pickEntry = new EventTrigger.Entry();
			pickEntry.eventID = EventTriggerType.PointerEnter;
			IngredientData ingredient = ingredients[n];
			pickEntry.callback.AddListener(delegate { PickIngredient(ingredient); });
			ingredientTrigger.triggers.Add(pickEntry);
			EventTrigger.Entry dropEntry = new EventTrigger.Entry();
			dropEntry.eventID = EventTriggerType.PointerExit;
			dropEntry.callback.AddListener(delegate { DropIngredient(); });
			ingredientTrigger.triggers.Add(dropEntry);
		}

		EventTrigger eventTrigger = dropIngredientSlot.eventTrigger;
		eventTrigger.triggers.Clear();
		// Needs at least one ingredient; the draggable starts hidden with the first ingredient's
		// data.
		draggableIngredient.Initialize(ingredients[0]);
		EventTrigger.Entry slotDragEntry = new EventTrigger.Entry();
		slotDragEntry.eventID = EventTriggerType.Drag;
		slotDragEntry.callback.AddListener(delegate
		{
			if (!isIngredientPicked)
			{
				DropIngredient();
			}
		});
		eventTrigger.triggers.Add(slotDragEntry);
		// The first order appears after 10 seconds.
		GenerateOrder(10f, playSound: false);
	}

	private void Clean()
	{
		if (generateOrderCoroutine != null)
		{
			StopCoroutine(generateOrderCoroutine);
		}
		if (assembleIngredientsCoroutine != null)
		{
			StopCoroutine(assembleIngredientsCoroutine);
		}
	}

	private void FinishTask()
	{
		OnTaskCompleted();
		TaskManager.Instance.FinishTask();
	}

	/// <summary>
	/// A repeated id returns without changing anything. Each added id is parsed and its value picks
	/// which child of slot k to show: ids ["1","0"] show child 1 of slot 0 and child 0 of slot 1.
	/// Non-numeric ids make int.Parse throw.
	/// </summary>
	private void AddIngredient(string ingredientId)
	{
		if (currentIngredients.Contains(ingredientId))
		{
			return;
		}
		// The new id is appended to the ids already added.
		for (int i = 0; i < noteIngredients.Length; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				noteIngredients[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}

		currentIngredients.Add(ingredientId);
		for (int k = 0; k < currentIngredients.Count; k++)
		{
			int childIndex = int.Parse(currentIngredients[k]);
			currentIngredientImages[k].transform.parent.GetChild(childIndex).gameObject.SetActive(true);
		}

		SetNote(currentOrder);
	}

	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so any index from 0 to Count-1 may be
	/// chosen. The recipe is set at once, but the state only changes when the coroutine finishes
	/// its wait.
	/// </summary>
	private void GenerateOrder(float delay, bool playSound)
	{
		currentOrder.SetRecipe(recipes[UnityEngine.Random.Range(0, recipes.Count)]);
		generateOrderCoroutine = StartCoroutine(GenerateOrderCoroutine(delay, playSound));
	}

	/// <summary>
	/// Any running assembly coroutine is stopped first, so only one runs at a time.
	/// </summary>
	private void ShowAssembleIngredients()
	{
		if (assembleIngredientsCoroutine != null)
		{
			StopCoroutine(assembleIngredientsCoroutine);
		}
		assembleIngredientsCoroutine = StartCoroutine(AssembleIngredientsCoroutine());
	}

	/// <summary>
	/// Empties the added ids and restores each slot to showing only child 0; ClearNote then repeats
	/// this over every child.
	/// </summary>
	private void ResetAssembleArea()
	{
		currentIngredients.Clear();
		for (int i = 0; i < noteIngredients.Length; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				noteIngredients[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}
		for (int k = 0; k < currentIngredientImages.Length; k++)
		{
			currentIngredientImages[k].transform.parent.GetChild(0).gameObject.SetActive(true);
		}
		for (int l = 0; l < completedNoteIngredients.Length; l++)
		{
			completedNoteIngredients[l].SetActive(false);
		}

		ClearNote();
	}

	private IEnumerator GenerateOrderCoroutine(float delay, bool playSound)
	{
		yield return new WaitForSeconds(delay);
		orderImage.sprite = currentOrder.recipe.sprite;
		ResetAssembleArea();
		isIngredientPicked = false;
		// The order becomes InProgress only after the delayed reset, so the new recipe is
		// visible before the state changes.
		currentOrder.state = Order.State.InProgress;
	}

	/// <summary>
	/// IndexOf gives each id's slot position, which is exact because AddIngredient never stores
	/// duplicates.
	/// </summary>
	private IEnumerator AssembleIngredientsCoroutine()
	{
		foreach (string currentIngredient in currentIngredients)
		{
			currentIngredientImages[currentIngredients.IndexOf(currentIngredient)].transform.parent.GetChild(0).gameObject.SetActive(false);
		}

		yield return new WaitForSeconds(0.3f);
	}

	/// <summary>
	/// Reports the task finished to TaskManager after the delay, without OnTaskCompleted.
	/// </summary>
	private IEnumerator FinishTaskCoroutine(float delay)
	{
		yield return new WaitForSeconds(delay);
		TaskManager.Instance.FinishTask();
	}

	/// <summary>
	/// Alpha is forced to 1 so the picked ingredient is fully visible whatever color it was left
	/// with.
	/// </summary>
	private void PickIngredient(IngredientData ingredient)
	{
		draggableIngredient.Initialize(ingredient);
		draggableIngredient.ingredientImage.sprite = ingredient.spritePicked;
		draggableIngredient.ingredientImage.color = new Color(draggableIngredient.ingredientImage.color.r, draggableIngredient.ingredientImage.color.g, draggableIngredient.ingredientImage.color.b, 1f);
		draggableIngredient.Enable();
		draggableItem.OnClick();
		if (isIngredientPicked)
		{
			return;
		}
		isIngredientPicked = true;
	}

	/// <summary>
	/// Adds the held ingredient only when one was picked and the draggable's anchored y is above
	/// the slot's, e.g. 120 against 80; in every case the draggable is hidden afterwards.
	/// </summary>
	private void DropIngredient()
	{
		if (isIngredientPicked && draggableIngredient.rectTransform.anchoredPosition.y >
			dropIngredientSlot.rectTransform.anchoredPosition.y)
		{
			AddIngredient(draggableIngredient.IngredientId);
			// GetIngredient returns a default struct for an unknown id, whose dropSound is null.
			SoundPlayer.PlayAudioClip(GetIngredient(draggableIngredient.IngredientId).dropSound,
				draggableIngredient.rectTransform.position.x);
		}

		draggableIngredient.Disable();
	}

	/// <summary>
	/// Marks every added id that belongs to the recipe; ids not in the recipe get no completed
	/// marker.
	/// </summary>
	private void SetNote(Order order)
	{
		foreach (string currentIngredient in currentIngredients)
		{
			if (order.recipe.ingredients.Contains(currentIngredient))
			{
				SetNoteIngredientCompleted(currentIngredient, order);
			}
		}

		// While fewer ingredients than the recipe's are added, the next empty note slot is
		// highlighted. It sits at index currentIngredients.Count, so noteIngredients needs as many
		// entries as the recipe has ingredients.
		if (currentIngredients.Count < order.recipe.ingredients.Count)
		{
			noteIngredients[currentIngredients.Count].transform.GetChild(0).gameObject
				.SetActive(true);
		}
	}

	/// <summary>
	/// The marker index is the id's position in the recipe, and its sprite comes from the
	/// ingredients entry at the id's numeric value: recipe ["4","1"] with id "1" sets marker 1 to
	/// ingredients[1].recipeSprite. So ingredients must be ordered so that position equals id.
	/// </summary>
	private void SetNoteIngredientCompleted(string id, Order order)
	{
		int ingredientIndex = int.Parse(id);
		completedNoteIngredients[order.recipe.ingredients.IndexOf(id)].GetComponent<Image>().sprite =
			ingredients[ingredientIndex].recipeSprite;
		completedNoteIngredients[order.recipe.ingredients.IndexOf(id)].SetActive(true);
	}

	/// <summary>
	/// Hides every child of every slot, shows child 0 again, and hides all completed markers.
	/// </summary>
	private void ClearNote()
	{
		for (int i = 0; i < noteIngredients.Length; i++)
		{
			for (int j = 0; j < noteIngredients[i].transform.childCount; j++)
			{
				noteIngredients[i].transform.GetChild(j).gameObject.SetActive(false);
			}
		}
		for (int k = 0; k < currentIngredientImages.Length; k++)
		{
			currentIngredientImages[k].transform.parent.GetChild(0).gameObject.SetActive(true);
		}
		for (int l = 0; l < completedNoteIngredients.Length; l++)
		{
			completedNoteIngredients[l].SetActive(false);
		}
	}

	/// <summary>
	/// Linear search by id; when nothing matches, the default struct is returned.
	/// </summary>
	private IngredientData GetIngredient(string id)
	{
		foreach (IngredientData ingredient in ingredients)
		{
			if (ingredient.id == id)
			{
				return ingredient;
			}
		}

		return default(IngredientData);
	}

	/// <summary>
	/// Passes straight to the helper; no panel state changes.
	/// </summary>
	public void OnGamepadConnected()
	{
		gamepadSelectionHelper.OnGamepadConnected();
	}

	/// <summary>The gamepad gone: a held ingredient drops, as when the pointer leaves it.</summary>
	public void OnGamepadDisconnect()
	{
		DropIngredient();
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}

	/// <summary>The gamepad's selection picks the ingredient of that index, as the pointer entering its trigger does.</summary>
	public void OnGamepadSelect(int index, GamepadHelper item)
	{
		// Indexes outside 0 to Count-1 are ignored.
		if (index >= 0 && index < ingredients.Count)
			PickIngredient(ingredients[index]);
	}

	public void OnGamepadUpdate()
	{
	}
}
