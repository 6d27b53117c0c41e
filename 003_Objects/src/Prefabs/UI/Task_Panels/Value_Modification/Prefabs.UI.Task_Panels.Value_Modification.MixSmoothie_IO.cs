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
