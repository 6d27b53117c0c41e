using System;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Value_Modification;

public class MixSmoothie_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
	[Serializable]
	private struct Ingredient
	{
		public IngredientType type;

		public Sprite visual;

		public Sprite orderVisual;

		public RectTransform hand;

		public GameObject prefab;

		public Color mixerColor;
	}

	[Serializable]
	private struct SpawnedIngredient
	{
		public IngredientType type;

		public GameObject gameObject;

		public Rigidbody2D rigidbody2D;
	}

	/// <summary>
	/// Stored as a byte; values index ingredient kinds, not positions in the ingredients array.
	/// </summary>
	private enum IngredientType : byte
	{
		Strawberry,
		Apple,
		Banana,
		Pineapple
	}

	[Serializable]
	private struct OrderVisual
	{
		/// <summary>
		/// Not serialized, so the type is set at runtime from the generated order rather than in
		/// the inspector.
		/// </summary>
		[NonSerialized]
		public IngredientType type;

		public Image typeIcon;

		public Image completedIcon;
	}

	private bool init;

	/// <summary>
	/// Ingredients still required, one entry per fruit; duplicates mean the same fruit is needed
	/// more than once.
	/// </summary>
	private List<IngredientType> order;

	private bool win;

	[Header("Ingredients")]
	[SerializeField]
	private Ingredient[] ingredients;

	[SerializeField]
	private OrderVisual[] orderVisuals;

	[SerializeField]
	private Transform ingredientsParent;

	[Header("Mixer")]
	[SerializeField]
	private RectTransform dropArea;

	[SerializeField]
	private MinMaxRange blenderDropRange;

	[SerializeField]
	private Image blenderSplash;

	[SerializeField]
	private Image blenderJuice;

	private List<SpawnedIngredient> spawnedIngredients;

	private Vector2 range;

	private Coroutine ingredientDropCoroutine;

	[SeparatorAttribute("Sound", true)]
	[SerializeField]
	private AudioClip objectPlaced;

	[SerializeField]
	private AudioClip blendFruit;

	private DraggableItem draggableItem;

	private Ingredient currentIngredient;

	/// <summary>The order is drawn anew: a fruit an order icon, none of them in the blender yet.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		win = false;
		order = new List<IngredientType>();
		spawnedIngredients ??= new List<SpawnedIngredient>();
		for (int i = 0; i < orderVisuals.Length; i++)
		{
			Ingredient wanted = ingredients[UnityEngine.Random.Range(0, ingredients.Length)];
			order.Add(wanted.type);
			orderVisuals[i].type = wanted.type;
			orderVisuals[i].typeIcon.sprite = wanted.orderVisual;
			orderVisuals[i].completedIcon.enabled = false;
		}
		blenderSplash.enabled = false;
	}

	/// <summary>A fruit pressed is taken in its hand, which follows the pointer until let go.</summary>
	public void PickIngredient(int index)
	{
		currentIngredient = ingredients[index];
		draggableItem = DraggableItem.New(currentIngredient.hand, (RectTransform)transform, true, 1f, true);
	}

	/// <summary>Let go over the drop area, the held fruit falls from the hand towards the blender; the hand goes back.</summary>
	private void Update()
	{
		if (draggableItem == null || !draggableItem.isDragging)
			return;
		draggableItem.DragItem();
		if (Input.GetMouseButton(0))
			return;
		if (RectTransformUtility.RectangleContainsScreenPoint(dropArea, Input.mousePosition))
		{
			GameObject fruit = Instantiate(currentIngredient.prefab, ingredientsParent);
			fruit.transform.position = currentIngredient.hand.position;
			spawnedIngredients.Add(new SpawnedIngredient { type = currentIngredient.type, gameObject = fruit, rigidbody2D = fruit.GetComponent<Rigidbody2D>() });
		}
		draggableItem.EndDrag();
	}

	/// <summary>
	/// A falling fruit below the blender's drop range is in the blender: one the order still wants is ticked off (the
	/// juice takes its colour), another only splashes. The order's last fruit in, the smoothie is blended: the task is done.
	/// </summary>
	private void FixedUpdate()
	{
		for (int i = spawnedIngredients.Count - 1; i >= 0; i--)
		{
			SpawnedIngredient fruit = spawnedIngredients[i];
			if (fruit.gameObject.transform.localPosition.y > blenderDropRange.minValue)
				continue;
			spawnedIngredients.RemoveAt(i);
			Destroy(fruit.gameObject);
			int wanted = Array.FindIndex(orderVisuals, visual => visual.type == fruit.type && !visual.completedIcon.enabled);
			blenderSplash.enabled = wanted < 0;
			if (wanted < 0 || win)
				continue;
			order.Remove(fruit.type);
			orderVisuals[wanted].completedIcon.enabled = true;
			blenderJuice.color = Array.Find(ingredients, ingredient => ingredient.type == fruit.type).mixerColor;
			audioSource.PlayOneShot(objectPlaced);
			if (order.Count > 0)
				continue;
			win = true;
			audioSource.PlayOneShot(blendFruit);
			CompleteTask();
		}
	}

	/// <summary>
	/// Empty on purpose; this panel needs no extra handling when a gamepad connects or disconnects.
	/// </summary>
	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
	}
}
