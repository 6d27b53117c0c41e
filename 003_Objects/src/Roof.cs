/*
 * Tracks one roof's RoofState and, while that state is outside or nearby, writes the player's
 * position into its mask materials each frame. Update also watches BirdWatcherController's visor
 * changes and, under classic animation, asks RoofHandler to switch the roof inside or outside. The
 * roof's own state changes only through ChangeState and the Go methods, and lockActiveState
 * suspends the visor reaction. FadeBlackImage fades the black cover in a blocking loop that
 * finishes before it returns.
 */
using UnityEngine;
using Handlers.GameHandlers;
using ZalbeDor.Torque;

public class Roof : MonoBehaviour
{

	private Handlers.GameHandlers.RoofHandler.RoofState state;
	private bool birdwatcherActive;
	private bool isTransitioning;
	private bool isBlackTransitioning;
	//stops the OnTriggerEnter 2D plane crashes
	private bool lockActiveState;
	public new string name;

	[SerializeField]
	private SpriteRenderer blackImage;
	[ReadOnlyAttribute]
	[SerializeField]
	private SpriteRenderer[] behindMaskImages;
	[SerializeField]
	private Collider2D los;
	[SerializeField]
	private RoofHandler handler;
	[Header("Optional")]
	[SerializeField]
	private Transform[] additionalMasksParents;

	private Color transparent = new Color(0f, 0f, 0f, 0f);
	[SerializeField]
	private Color translucent = new Color(1f, 1f, 1f, 0.4f);
	private Color opaque = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Recomputed on each read, from translucent, which can be set in the inspector, towards fully
	/// transparent.
	/// </summary>
	private float alphaPerSecond { get { return Useful.MathOperations.ColorAlphaPerSecond(translucent, transparent, TOUR.GameConstants.TileSize); } }

	private void Awake()
	{
		blackImage.color = transparent;
		// The black cover starts invisible, and the roof starts in the inside state.
		state = RoofHandler.RoofState.MovingInside;
	}

	/// <summary>
	/// This routes the request through RoofHandler and does not change this roof's state directly:
	/// false asks for MovingInside, true for MovingOutside.
	/// </summary>
	public void ChangeRoofActive(bool newState)
	{
		if (newState == false)
		{
			handler.ChangeRoofState(RoofHandler.RoofState.MovingInside);
		}
		else
		{
			handler.ChangeRoofState(RoofHandler.RoofState.MovingOutside);
		}
	}

	private void BehindMask()
	{
		switch (state)
		{
			default:
			case RoofHandler.RoofState.MovingInside:
			case RoofHandler.RoofState.MovingFarAway:
				break;
			case RoofHandler.RoofState.MovingOutside:
			case RoofHandler.RoofState.MovingNearby:
				Vector2 position = CameraHandler.PlayerTransform.position;
				foreach (SpriteRenderer spriteRenderer in behindMaskImages)
				{
					// Reading .material gives each renderer its own material instance, so the
					// position is written per renderer; child renderers of the additional parents
					// get the same value.
					spriteRenderer.material.SetVector("_PlayerPosition", position);
				}
				foreach (Transform transform in additionalMasksParents)
				{
					SpriteRenderer[] renderers = transform.GetComponentsInChildren<SpriteRenderer>();
					for (int i = 0; i < renderers.Length; i++)
					{
						renderers[i].material.SetVector("_PlayerPosition", position);
					}
				}
				break;
		}
	}
	private void Update()
	{
		BehindMask();
		if (!isTransitioning)
		{
			if (BirdWatcherController.UIState != BirdWatcherUIState.Inactive)
			{
				// Classic animation applies in classic mode or with the triple visor; otherwise
				// visor changes leave the roof alone.
				bool doClassicAnimation = Utilities.Utilities.IsClassicMode() || BirdWatcherController.IsTripleVisor;
				if (lockActiveState == false)
				{
					switch (BirdWatcherController.JustChangedVisorType)
					{
						default:
						case JustChangedVisorType.NO_CHANGE:
							return;
						case JustChangedVisorType.TO_DUAL:
							if (doClassicAnimation)
							{
								Flashlight_Old.Instance.IsEnabled = false;
								// Switching to dual moves the roof inside only once
								// timeOfFlashlight has run out; the break leaves the switch, and
								// nothing follows it.
								if (BirdWatcherController.timeOfFlashlight <= 0)
								{
									ChangeRoofActive(false);
									break;
								}
							}
							return;
						case JustChangedVisorType.TO_THERMAL:
							if (doClassicAnimation)
							{
								Flashlight_Old.Instance.IsEnabled = false;
								ChangeRoofActive(true);
							}
							return;
						case JustChangedVisorType.TO_TRIPLE:
							return;
					}
				}
			}
		}
	}

	private void BlackImage()
	{
		switch (state)
		{
			case RoofHandler.RoofState.MovingInside:
			case RoofHandler.RoofState.MovingFarAway:
			case RoofHandler.RoofState.MovingNearby:
				break;
			case RoofHandler.RoofState.MovingOutside:
				// While a fade is running, the cover snaps to opaque and the fade is marked
				// finished once alpha passes 0.9; with no fade running, it is set opaque at once.
				if (isBlackTransitioning)
				{
					if (blackImage.color.a > opaque.a - 0.1f)
					{
						blackImage.color = opaque;
						isBlackTransitioning = false;
						return;
					}
				}
				else
				{
					blackImage.color = opaque;
				}

				break;
		}
	}
	public void BirdWatcherActive(bool status)
	{
		birdwatcherActive = status;
	}

	public void ChangeState(RoofHandler.RoofState newState)
	{
		state = newState;
	}

	/// <summary>
	/// Only MovingInside counts; the far-away and nearby states do not.
	/// </summary>
	public bool IsInside()
	{
		return state == RoofHandler.RoofState.MovingInside;
	}
	public void GoInside()
	{
		state = RoofHandler.RoofState.MovingInside;
	}
	public void GoOutside()
	{
		state = RoofHandler.RoofState.MovingOutside;
	}
	public void GoFarAway()
	{
		state = RoofHandler.RoofState.MovingFarAway;
	}
	public void GoCloser()
	{
		state = RoofHandler.RoofState.MovingNearby;
	}

	/// <summary>
	/// Needs a SpriteRenderer on this object and assigns only when the sprite differs.
	/// </summary>
	public void SwitchRoofSprite(Sprite sprite)
	{
		if (sprite != GetComponent<SpriteRenderer>().sprite)
		{
			GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}
	public void SetLOSPosition(Vector2 position)
	{
		los.gameObject.transform.position = position;
	}
	public void SetLockActiveState(bool status)
	{
		lockActiveState = status;
	}
	public void ResetLockActiveState()
	{
		lockActiveState = false;
	}

	private void FadeBlackImage(Color endColor)
	{
		Color startColor = blackImage.color;
		long startTime = 0;
		long currentTime;
		float t;
		float blackbirdAlphaPerSecond = Useful.MathOperations.ColorAlphaPerSecond(startColor, endColor, TOUR.GameConstants.TileSize);
		isBlackTransitioning = true;

		do
		{
			// Step k adds k times the rate divided by 10000 to alpha, so the first pass adds
			// nothing and the steps grow: after n passes alpha has moved n(n-1)/2 times
			// rate/10000.
			t = startTime * blackbirdAlphaPerSecond * Mathf.Sign(endColor.a - startColor.a);
			startColor.a = startColor.a + t / 10000f;
			blackImage.color = startColor;

			if (blackImage.color.a > opaque.a)
			{
				return;
			}

			startTime++;

			// Spins until the stopwatch has advanced 8000 ticks before the next step.
			for (currentTime = Clock.Stopwatch.ElapsedTicks;
				Clock.Stopwatch.ElapsedTicks - currentTime < 8000;)
			{ }
		}
		while (Mathf.Abs(blackImage.color.a - endColor.a) > 0.01f && isBlackTransitioning);

		blackImage.color = endColor;
	}
}
