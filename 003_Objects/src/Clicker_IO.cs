/*
 * Runs a click-counting task panel. Each frame, Update turns a left-button press (or a release, if
 * the panel counts on release) into a screen point. It gives the click to the first unfinished
 * clicker whose trigger rects contain that point. That clicker counts the click, switches its main
 * image to the highest main state reached and plays a sound. When one clicker finishes, or every
 * clicker where the panel needs all, the Done coroutine starts after closingDelay. OnEnable must
 * reset every clicker before clicks count, and the gamepad callbacks only record the selected item
 * and the input source.
 */
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public class Clicker_IO : TaskPanel, GamepadTaskHelper.IGamepadTask
{
	[Serializable]
	public class Clicker
	{
		[Serializable]
		public abstract class State : IComparable<State>
		{
			/// <summary>
			/// Compared with the running click count, so a state is reached once the count equals
			/// or passes this value.
			/// </summary>
			[SerializeField]
			private int clickNumbersRequired;

			/// <summary>States order by the clicks they need, fewest first.</summary>
			public int CompareTo(State other) => other == null ? 1 : clickNumbersRequired.CompareTo(other.clickNumbersRequired);

			/// <summary>The clicks that reach this state.</summary>
			public int ClickNumbersRequired => clickNumbersRequired;
		}

		[Serializable]
		public class MainState : State
		{
			public Sprite state;

			public bool useSecondaryClick;

			public Sprite stateOnSecondaryClick;

			public bool cleanConservedSecondaryStates;
		}

		[Serializable]
		public class SecondaryState : State
		{
			public Image state;

			[SerializeField]
			private AnimationCurve scalingCurve;

			[NonSerialized]
			public int minClickNumber;

			[NonSerialized]
			public int maxClickNumber;
		}

		[Serializable]
		public struct SecondaryStates
		{
			public bool conservePreviousActivatedStates;

			public List<SecondaryState> states;
		}

		[Serializable]
		public class Animation
		{
			[SerializeField]
			[MinMaxRange(0f, 100f)]
			private MinMaxRangeInt playedBetweenClickNumber;

			[SerializeField]
			private Animator animator;

			[SerializeField]
			private string boolParamName;

			[SerializeField]
			private float delayToResetParam;

			private Coroutine coroutine;
		}

		[Header("Main")]
		[SerializeField]
		[PositiveValueOnly]
		private int clicksCountToComplete;

		[Header("Refs")]
		[SerializeField]
		private RectTransform[] triggersRectT;

		[SerializeField]
		private RectTransform punchableRectT;

		[SerializeField]
		private Image mainStateImage;

		[SerializeField]
		[Tooltip("Used for the main image")]
		private List<MainState> mainStates;

		[SerializeField]
		[Tooltip("Used for secondary images/objects")]
		private List<SecondaryStates> allSecondaryStates;

		[Header("Animations")]
		[SerializeField]
		private Animation[] anims;

		[Header("Particle Effects")]
		[SerializeField]
		private bool useParticlesEffect;

		[SerializeField]
		private bool continueParticlesOnEnd;

		[SerializeField]
		private ParticleSystem[] particleSystemsOnClick;

		[Header("Punch Effects")]
		[SerializeField]
		private bool usePunchEffect;

		[SerializeField]
		private AnimationCurve punchDuration;

		[SerializeField]
		private AnimationCurve punchFrequency;

		[SerializeField]
		private Vector3 punchAmplitude;

		[SerializeField]
		private AnimationCurve punchEase;

		[SerializeField]
		private AnimationCurve scalingCurve;

		[Header("Shockwave Effects")]
		[SerializeField]
		private bool useShockWaveEffect;

		[SerializeField]
		private ShockWaveShaderAnimation shockWaveShaderAnimation;

		[Header("Sound")]
		[SerializeField]
		private bool useSoundEffects;

		[SerializeField]
		private float soundEffectVolume;

		[SerializeField]
		private AudioSource audioSource;

		[SerializeField]
		private AudioClip[] sfx;

		[SerializeField]
		private AudioClip[] sfxEnd;

		/// <summary>
		/// Set only on the first reset that finds it null, so later resets restore the image's
		/// first sprite, not the last state's sprite.
		/// </summary>
		private Sprite startSprite;

		private Clicker_IO master;

		private Coroutine punchCoroutine;

		private int currentClicksCount;

		/// <summary>
		/// Null until some state's requirement is met; ResetClicker clears it.
		/// </summary>
		private MainState currentState;

		private List<SecondaryState>[] currentSecondaryStates;

		public RectTransform[] GetClickableArea()
		{
			return triggersRectT;
		}

		/// <summary>Whether it has had the clicks it needs.</summary>
		public bool IsComplete => currentClicksCount >= clicksCountToComplete;

		/// <summary>The clicker starts over: no clicks, its main image as it first was.</summary>
		public void ResetClicker(Clicker_IO owner)
		{
			master = owner;
			currentClicksCount = 0;
			currentState = null;
			// Without an image, nothing is captured or restored; the count and state are still
			// cleared.
			if (mainStateImage == null) return;
			if (startSprite == null) startSprite = mainStateImage.sprite;
			mainStateImage.sprite = startSprite;
		}

		/// <summary>Whether the screen point falls on one of its triggers.</summary>
		public bool Contains(Vector2 point) => Array.Exists(triggersRectT, t => t != null && RectTransformUtility.RectangleContainsScreenPoint(t, point, null));

		/// <summary>One click: counted, the main image takes the last state the count reached, and a sound plays (the end's at the last).</summary>
		public void Click()
		{
			// Clicks after completion are ignored, so the count never goes past
			// clicksCountToComplete.
			if (IsComplete) return;
			currentClicksCount++;
			// Because the count only grows and the kept state is only replaced by one needing as
			// many clicks or more, the state never moves back. On a tie, the later list entry
			// wins.
			foreach (MainState state in mainStates)
				if (state.ClickNumbersRequired <= currentClicksCount && (currentState == null || state.CompareTo(currentState) >= 0))
					currentState = state;
			// If no requirement is met yet, for example the lowest needs 2 and this is the first
			// click, the image keeps its current sprite.
			if (currentState != null && mainStateImage != null)
				mainStateImage.sprite = currentState.state;
			// Checked after the increment, so the completing click plays from sfxEnd. With a
			// target of 3, clicks 1 and 2 use sfx and click 3 uses sfxEnd.
			AudioClip[] clips = IsComplete ? sfxEnd : sfx;
			if (useSoundEffects && audioSource != null && clips != null && clips.Length > 0)
				audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)], soundEffectVolume);
		}
	}

	private enum EControllerType
	{
		Mouse,
		Gamepad
	}

	[Separator("Refs", true)]
	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	[SerializeField]
	private RectTransform clickableFrame;

	[Separator("Follow Mouse Object", true)]
	[SerializeField]
	private bool useFollowMouseObject;

	[SerializeField]
	private RectOffset fmo_limitCanvasPadding;

	[SerializeField]
	private RectTransform fmo_transform;

	[SerializeField]
	private Vector2 fmo_offset;

	[SerializeField]
	private Animator fmo_animator;

	[SerializeField]
	private string fmo_triggerParamName;

	[Separator("Settings", true)]
	[SerializeField]
	private bool countOnMouseRelease;

	[SerializeField]
	private List<Clicker> clickerModule;

	[SerializeField]
	[Tooltip("If false, we will complete the task as soon as one clicker is complete")]
	private bool needAllStatesToComplete;

	[SerializeField]
	private float closingDelay;

	private Canvas canvas;

	private Vector3 lastMousePos;

	private GamepadHelper lastGamepadSelected;

	private EControllerType lastControllerUsed;

	/// <summary>Every clicker starts over as the panel opens.</summary>
	protected override void OnEnable()
	{
		// The base setup runs before the clickers are rebound to this panel and cleared.
		base.OnEnable();
		foreach (Clicker clicker in clickerModule)
			clicker.ResetClicker(this);
	}

	/// <summary>
	/// A click (its press, or its release where the panel counts on release) on a clicker's trigger counts on it; one
	/// clicker done, or all of them where the panel needs all, completes the task after the closing delay.
	/// </summary>
	private void Update()
	{
		Mouse mouse = Mouse.current;
		// Nothing happens without a mouse, while the panel is closing, or on frames without the
		// chosen button edge.
		if (mouse == null || IsClosing() || !(countOnMouseRelease ? mouse.leftButton.wasReleasedThisFrame : mouse.leftButton.wasPressedThisFrame))
			return;
		lastControllerUsed = EControllerType.Mouse;
		Vector2 point = mouse.position.ReadValue();
		// The search follows list order and skips finished clickers. Where triggers overlap, a
		// point keeps going to the first clicker, then passes to the next one once the first is
		// done.
		Clicker clicked = clickerModule.Find(c => !c.IsComplete && c.Contains(point));
		if (clicked == null)
			return;
		clicked.Click();
		// In need-all mode this checks every clicker, so finishing one while others are incomplete
		// does not close the panel.
		if (needAllStatesToComplete ? clickerModule.TrueForAll(c => c.IsComplete) : clicked.IsComplete)
			StartCoroutine(Done(closingDelay));
	}

	public void OnGamepadConnected()
	{
	}

	public void OnGamepadDisconnect()
	{
	}

	/// <summary>Remembers the item the gamepad selected, and that the gamepad now drives input.</summary>
	public void OnGamepadSelect(int index, GamepadHelper item)
	{
		lastGamepadSelected = item;
		lastControllerUsed = EControllerType.Gamepad;
	}
}
