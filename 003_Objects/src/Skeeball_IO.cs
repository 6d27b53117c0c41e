/*
 * Runs a skee-ball style task panel as a chain of steps held in Step. Enabling resets the panel
 * and starts ChooseValue. In that step each click of the button stops the current aim gauge,
 * stores its value and moves on to the next. After the last gauge, Launch slides the ball to the
 * aimed place. Physic then shoots it with a strength taken from the vertical gauge, unless it
 * starts on a hole. The roll ends through Step_Ending and Step_End, which show the score and
 * complete the task when it is above zero. Fields named after a step hold that step's state and
 * are set when the step begins.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Skeeball_IO : TaskPanel
{
	/// <summary>
	/// Size of a rectangle centred on a point: the start box is centred on its root and the safe
	/// box on the panel.
	/// </summary>
	[Serializable]
	public struct Box
	{
		public float width;

		public float height;

		public Box(float _width, float _height)
		{
			width = _width;
			height = _height;
		}
	}

	/// <summary>
	/// One aim gauge. Its value sweeps back and forth between minValue and maxValue and is shown
	/// either by a fill or by a reticle moved between minPos and maxPos. A Horizontal gauge sets
	/// where the ball starts, and a Vertical one sets how hard it is shot.
	/// </summary>
	[Serializable]
	public class AimValue
	{
		public enum EAimType
		{
			None,
			Gauge,
			Reticle
		}

		public enum EValueDirection
		{
			Horizontal,
			Vertical
		}

		public EAimType type;

		public EValueDirection direction;

		[ConditionalField("type", EAimType.Gauge)]
		public Image gaugeFill;

		[ConditionalField("type", EAimType.Reticle)]
		public RectTransform reticle;

		[ConditionalField("type", EAimType.Reticle)]
		public float minPos;

		[ConditionalField("type", EAimType.Reticle)]
		public float maxPos;

		public float minValue;

		public float maxValue;

		public AnimationCurve speedCurve;

		public float speed;

		private float dynamicValue;

		private bool isIncreasing;

		public AimValue()
		{
		}

		/// <summary>
		/// Each sweep starts at the bottom, going up.
		/// </summary>
		public void Reset()
		{
			dynamicValue = minValue;
			isIncreasing = true;
			UpdateVisual();
		}

		/// <summary>
		/// The value sweeps back and forth between its bounds at its speed, slowed or sped up along
		/// the way by its curve.
		/// </summary>
		public float Update(float _deltaTime)
		{
			// The curve is read at the value's current share of its range, so the speed can change
			// along the sweep. With no curve the factor is 1.
			float _factor = speedCurve != null && speedCurve.length > 0 ? speedCurve.Evaluate(Ratio()) : 1f;
			// The 0.05 floor keeps a curve that drops to zero or below from stalling the sweep.
			// For example, speed 2, factor 0 and a 0.02 s frame give 2 × 0.05 × 0.02 = 0.002.
			float _delta = speed * Mathf.Max(0.05f, _factor) * _deltaTime;
			dynamicValue += isIncreasing ? _delta : -_delta;
			// An overshoot is clamped to the bound and the direction turns. With range 0 to 1, a
			// value of 0.98 plus 0.05 gives 1.03, which is clamped to 1 and then heads down.
			if (dynamicValue >= maxValue)
			{
				dynamicValue = maxValue;
				isIncreasing = false;
			}
			else if (dynamicValue <= minValue)
			{
				dynamicValue = minValue;
				isIncreasing = true;
			}
			UpdateVisual();
			return dynamicValue;
		}

		/// <summary>The gauge fills, or the reticle stands, at the value's share of its range.</summary>
		public void UpdateVisual()
		{
			float _ratio = Ratio();
			if (type == EAimType.Gauge && gaugeFill != null)
				gaugeFill.fillAmount = _ratio;
			else if (type == EAimType.Reticle && reticle != null)
			{
				Vector2 _position = reticle.anchoredPosition;
				// Only the axis that matches the direction moves; the other coordinate keeps its
				// value.
				if (direction == EValueDirection.Horizontal)
					_position.x = Mathf.Lerp(minPos, maxPos, _ratio);
				else
					_position.y = Mathf.Lerp(minPos, maxPos, _ratio);
				reticle.anchoredPosition = _position;
			}
		}

		public float GetValue()
		{
			return dynamicValue;
		}

		/// <summary>The value's share of its range (0 to 1).</summary>
		public float Ratio() => maxValue > minValue ? Mathf.InverseLerp(minValue, maxValue, dynamicValue) : 0f;
	}

	/// <summary>
	/// References to the one ball the panel moves, shoots and hides.
	/// </summary>
	[Serializable]
	public class Ball
	{
		[Header("Refs")]
		public GameObject gameObject;

		public Transform transform;

		public Rigidbody2D physic;

		public Image[] visuals;

		public CircleCollider2D circleCollider;

		public Animator animations;

		[Header("Tweaks")]
		[Range(0.01f, 2f)]
		public float timeToFall;

		public void Show(bool _simulate, bool _rolling)
		{
			gameObject.SetActive(true);
			physic.simulated = _simulate;
			// A ball that is not simulated also loses any velocity it had left, so it does not
			// carry motion onto the rack or through the launch slide.
			if (!_simulate)
			{
				physic.velocity = Vector2.zero;
				physic.angularVelocity = 0f;
			}
			foreach (Image _visual in visuals)
				_visual.enabled = true;
			if (animations != null)
				animations.SetBool("Rolling", _rolling);
		}

		public void Hide()
		{
			// Physics is switched off before the object is deactivated.
			physic.simulated = false;
			gameObject.SetActive(false);
		}

		public Ball()
		{
		}
	}

	/// <summary>
	/// Steps of one roll, in order. Inactive is set on disable, and Update, FixedUpdate and the
	/// button do nothing in it.
	/// </summary>
	public enum ETaskStep
	{
		ChooseValue,
		Launch,
		Physic,
		Ending,
		Ended,
		Inactive
	}

	[Separator("Choose values", true)]
	[SerializeField]
	private AimValue[] values;

	[Separator("Launch", true)]
	[SerializeField]
	private RectTransform startableAreaBoxRoot;

	[SerializeField]
	private Box startableAreaBox;

	[SerializeField]
	private PolygonCollider2D limitArea;

	[SerializeField]
	private LayerMask physicLayer;

	[Space]
	[SerializeField]
	private RectTransform preLaunchPosition;

	[SerializeField]
	private float durationToLaunch;

	[SerializeField]
	private AnimationCurve speedCurveToLaunch;

	[Separator("Physic", true)]
	[SerializeField]
	private float radiusToCheckInstantHole;

	[SerializeField]
	private LayerMask maskToCheckInstantHole;

	[SerializeField]
	private Vector2 launchImpulse;

	[SerializeField]
	private AnimationCurve curveFactorLaunchImpulse;

	[Separator("Ending", true)]
	[SerializeField]
	private float durationToEnd;

	[SerializeField]
	private Vector3 scaleToEnd;

	[SerializeField]
	private Color colorToEnd;

	[SerializeField]
	private AnimationCurve speedCurveToEnd;

	[Space]
	[SerializeField]
	private float durationToInstantEnd;

	[SerializeField]
	private AnimationCurve fadeCurveToInstantEnd;

	[SerializeField]
	private AnimationCurve speedCurveToInstantEnd;

	[Separator("Ended", true)]
	[SerializeField]
	private float endScoreBlinkingShowDelay;

	[SerializeField]
	private float endScoreBlinkingHideDelay;

	[SerializeField]
	private int endScorePerfectMinValue;

	[SerializeField]
	private string endScoreTextFormat;

	[SerializeField]
	private string endScorePerfectTextFormat;

	[SerializeField]
	private TextMeshProUGUI endScore;

	[Separator("Ball", true)]
	[SerializeField]
	private Ball ball;

	[Header("Sound")]
	[SerializeField]
	private AudioSource soundSource;

	[SerializeField]
	private AudioClip shotSound;

	[SerializeField]
	private AudioClip scoreSound;

	[SerializeField]
	private AudioClip superScoreSound;

	[Separator("Misc", true)]
	[SerializeField]
	private Box securityLimit;

	[Separator("Optional", true)]
	[SerializeField]
	private Canvas canvas;

	private ETaskStep step;

	private bool isCompleted;

	private int chooseValue_stepIndex;

	/// <summary>
	/// One entry per element of values, at the same index. GetStartPositionBox and Step_Physic read
	/// these entries.
	/// </summary>
	private float[] chooseValue_chosenValues;

	private float launch_startTime;

	private float launch_ratioTime;

	private Vector2 launch_startPos;

	private float physic_gravity;

	private float ending_startTime;

	private Vector2 ending_startPos;

	private bool ending_instantShot;

	/// <summary>
	/// Stays null for a lost roll.
	/// </summary>
	private Skeeball_IO_Hole ending_endHole;

	private float ended_timeIterator;

	/// <summary>
	/// A score of at least this many points unlocks the achievement with ACHIEVEMENT_ID.
	/// </summary>
	private const int ACHIEVEMENT_POINTS = 500;

	private const int ACHIEVEMENT_ID = 100080250;

	private ETaskStep Step
	{
		get
		{
			return step;
		}
		set
		{
			step = value;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Every enable starts a fresh roll from the first gauge.
		ResetValues();
		Step_ChooseValue();
	}

	private void OnDisable()
	{
		ball.Hide();
		Step = ETaskStep.Inactive;
	}

	private void ResetValues()
	{
		isCompleted = false;
		chooseValue_stepIndex = 0;
		// The array is rebuilt so its length always matches values.
		chooseValue_chosenValues = new float[values.Length];
		foreach (AimValue _value in values)
			_value.Reset();
		ending_endHole = null;
		ending_instantShot = false;
		ended_timeIterator = 0f;
		if (endScore != null)
			endScore.gameObject.SetActive(false);
		// Scale and colour are restored because the Ending step shrinks and tints the ball.
		ball.transform.localScale = Vector3.one;
		foreach (Image _visual in ball.visuals)
			_visual.color = Color.white;
		ball.Hide();
	}

	private void Update()
	{
		switch (Step)
		{
			case ETaskStep.ChooseValue:
				// The gauge being chosen sweeps till the button stops it.
				values[chooseValue_stepIndex].Update(Time.deltaTime);
				break;

			case ETaskStep.Launch:
			{
				// The ball rolls from its rack to where the aim put it.
				launch_ratioTime = durationToLaunch > 0f ? Mathf.Clamp01((Time.time - launch_startTime) / durationToLaunch) : 1f;
				float _curve = speedCurveToLaunch != null && speedCurveToLaunch.length > 0 ? speedCurveToLaunch.Evaluate(launch_ratioTime) : launch_ratioTime;
				// The target is the raw place in the start box. Step_Physic may pull it into the
				// lane afterwards.
				ball.transform.position = Vector2.Lerp(launch_startPos, GetStartPositionBox(), _curve);
				if (launch_ratioTime >= 1f)
					Step_Physic();
				break;
			}

			case ETaskStep.Ending:
			{
				// The ball drops into its hole: it shrinks and darkens (or fades, for a shot straight in).
				float _duration = ending_instantShot ? durationToInstantEnd : durationToEnd;
				// Same timing rule as the launch: a zero duration ends at once.
				float _ratio = _duration > 0f ? Mathf.Clamp01((Time.time - ending_startTime) / _duration) : 1f;
				AnimationCurve _speed = ending_instantShot ? speedCurveToInstantEnd : speedCurveToEnd;
				float _curve = _speed != null && _speed.length > 0 ? _speed.Evaluate(_ratio) : _ratio;
				if (ending_endHole != null)
					ball.transform.position = Vector2.Lerp(ending_startPos, ending_endHole.transform.position, _curve);
				ball.transform.localScale = Vector3.Lerp(Vector3.one, scaleToEnd, _curve);
				foreach (Image _visual in ball.visuals)
				{
					Color _color = Color.Lerp(Color.white, colorToEnd, _curve);
					// The fade curve is read at the linear ratio, not at the eased one.
					if (ending_instantShot && fadeCurveToInstantEnd != null && fadeCurveToInstantEnd.length > 0)
						_color.a = fadeCurveToInstantEnd.Evaluate(_ratio);
					_visual.color = _color;
				}
				if (_ratio >= 1f)
					Step_End(ending_endHole);
				break;
			}

			case ETaskStep.Ended:
				// The score blinks: shown, then hidden, in turn.
				if (endScore == null)
					break;
				ended_timeIterator += Time.deltaTime;
				// For example, show 0.5 and hide 0.25 give a period of 0.75. At 0.6 s the
				// remainder 0.6 is not under 0.5, so the score is hidden; at 0.8 s the remainder
				// 0.05 shows it. With a period of zero the score stays as Step_End left it.
				float _period = endScoreBlinkingShowDelay + endScoreBlinkingHideDelay;
				if (_period > 0f)
					endScore.gameObject.SetActive(ended_timeIterator % _period < endScoreBlinkingShowDelay);
				break;
		}
	}

	private void FixedUpdate()
	{
		// Only a ball under simulation is watched.
		if (Step != ETaskStep.Physic)
			return;
		// A ball that leaves the lane's safe box, or comes to rest, is lost: no hole, no points.
		if (!IsInSecurityArea(ball.transform.position) || ball.physic.velocity.sqrMagnitude < 1f)
			Step_Ending();
	}

	/// <summary>
	/// The panel's button: it stops the gauge being chosen (the last one launches the ball), and
	/// after a missed roll it starts a new one.
	/// </summary>
	public void OnButtonClick()
	{
		// Clicks during Launch, Physic or Ending are ignored, as are clicks after a winning roll.
		if (Step == ETaskStep.ChooseValue)
		{
			// The stopped value is taken at the moment of the click.
			chooseValue_chosenValues[chooseValue_stepIndex] = values[chooseValue_stepIndex].GetValue();
			chooseValue_stepIndex++;
			if (chooseValue_stepIndex >= values.Length)
				Step_Launch();
		}
		else if (Step == ETaskStep.Ended && !isCompleted)
		{
			// Only a roll that scored nothing can be retried this way.
			ResetValues();
			Step_ChooseValue();
		}
	}

	public void Step_ChooseValue()
	{
		Step = ETaskStep.ChooseValue;
		// The chosen values are left in place; each is overwritten as its gauge is stopped again.
		chooseValue_stepIndex = 0;
		foreach (AimValue _value in values)
			_value.Reset();
		// The ball waits on its rack.
		ball.transform.position = preLaunchPosition.position;
		ball.Show(false, false);
	}

	public void Step_Launch()
	{
		Step = ETaskStep.Launch;
		launch_startTime = Time.time;
		launch_ratioTime = 0f;
		// The slide starts from the rack.
		launch_startPos = preLaunchPosition.position;
		ball.Show(false, true);
	}

	/// <summary>
	/// The ball is shot from the aimed place with the chosen strength; a shot that starts on a hole
	/// drops straight in.
	/// </summary>
	public void Step_Physic()
	{
		Step = ETaskStep.Physic;
		// The aimed place in the box, brought inside the lane if it lies outside.
		Vector2 _start = GetStartPositionPhysic();
		ball.transform.position = _start;
		PlayShotSound();
		// Landing on a hole skips the shot. The ball stays unsimulated from the launch, and the
		// instant duration and curves are used.
		if (IsTouchingHole(_start, out Skeeball_IO_Hole _hole))
		{
			ending_instantShot = true;
			Step_Ending(_hole);
			return;
		}

		ball.Show(true, true);
		// With no vertical gauge the shot keeps full strength.
		float _strength = 1f;
		// If several gauges are vertical, the last one decides.
		for (int _i = 0; _i < values.Length; _i++)
			if (values[_i].direction == AimValue.EValueDirection.Vertical)
			{
				// For example, a range of 0 to 10 with 7.5 chosen gives 0.75. That share goes
				// through the curve if one is set, or is used as it is.
				float _ratio = values[_i].maxValue > values[_i].minValue ? Mathf.InverseLerp(values[_i].minValue, values[_i].maxValue, chooseValue_chosenValues[_i]) : 0f;
				_strength = curveFactorLaunchImpulse != null && curveFactorLaunchImpulse.length > 0 ? curveFactorLaunchImpulse.Evaluate(_ratio) : _ratio;
			}
		ball.physic.AddForce(launchImpulse * _strength, ForceMode2D.Impulse);
	}

	/// <summary>The roll ends: into the hole given, or lost without one.</summary>
	public void Step_Ending(Skeeball_IO_Hole _hole = null)
	{
		// Ending the roll twice is ignored, for instance when the safe-box check and a hole both
		// fire.
		if (Step == ETaskStep.Ending || Step == ETaskStep.Ended)
			return;
		Step = ETaskStep.Ending;
		ending_startTime = Time.time;
		ending_startPos = ball.transform.position;
		ending_endHole = _hole;
		// The ball is frozen where it is so the drop animation can move it.
		ball.physic.simulated = false;
		ball.physic.velocity = Vector2.zero;
		// Without a hole the score, 0, shows at once.
		if (_hole == null)
			Step_End();
	}

	/// <summary>
	/// The score shows: the hole's points, with its sound. Points win the task; none leave the
	/// button to roll again.
	/// </summary>
	public void Step_End(Skeeball_IO_Hole _hole = null)
	{
		Step = ETaskStep.Ended;
		ended_timeIterator = 0f;
		int _points = _hole != null ? _hole.Points : 0;
		if (_hole == null)
			ball.Hide();
		if (endScore != null)
		{
			// The format, when set, is used with string.Format and the points as argument {0}.
			string _format = _points >= endScorePerfectMinValue ? endScorePerfectTextFormat : endScoreTextFormat;
			endScore.text = string.IsNullOrEmpty(_format) ? _points.ToString() : string.Format(_format, _points);
			endScore.gameObject.SetActive(true);
		}

		// A roll of zero or fewer points plays no sound and leaves the task open, so the button
		// can retry.
		if (_points <= 0)
			return;
		if (_points >= endScorePerfectMinValue)
			PlaySuperScoreSound();
		else
			PlayScoreSound();
		if (_points >= ACHIEVEMENT_POINTS)
			AchievementManager.UnlockNewAchievementStatic(ACHIEVEMENT_ID);
		// Set before CompleteTask, so later clicks cannot reset a won panel.
		isCompleted = true;
		CompleteTask();
	}

	private void PlayShotSound()
	{
		if (soundSource != null && shotSound != null)
			soundSource.PlayOneShot(shotSound);
	}

	private void PlayScoreSound()
	{
		if (soundSource != null && scoreSound != null)
			soundSource.PlayOneShot(scoreSound);
	}

	private void PlaySuperScoreSound()
	{
		if (soundSource != null && superScoreSound != null)
			soundSource.PlayOneShot(superScoreSound);
	}

	private bool IsTouchingHole(in Vector2 _launchPosition, out Skeeball_IO_Hole _hole)
	{
		_hole = null;
		// The first collider that has a hole on itself or a parent decides.
		foreach (Collider2D _hit in Physics2D.OverlapCircleAll(_launchPosition, radiusToCheckInstantHole, maskToCheckInstantHole))
		{
			_hole = _hit.GetComponentInParent<Skeeball_IO_Hole>();
			if (_hole != null)
				return true;
		}
		return false;
	}

	/// <summary>A launch place outside the lane is brought in along the way to the lane's middle.</summary>
	private Vector2 RectifyLaunchPosition(in Vector2 _launchPosition)
	{
		// With no lane shape, or with the place already inside it, the place is used as it is.
		if (limitArea == null || IsInLimitArea(_launchPosition))
			return _launchPosition;
		Vector2 _middle = limitArea.bounds.center;
		// The place steps toward the middle of the lane's bounds in 5% steps, and the first step
		// inside the lane is taken. If no step is inside, the middle itself is used.
		for (int _i = 1; _i <= 20; _i++)
		{
			Vector2 _position = Vector2.Lerp(_launchPosition, _middle, _i / 20f);
			if (IsInLimitArea(_position))
				return _position;
		}
		return _middle;
	}

	private bool IsInLimitArea(Vector2 _position)
	{
		return limitArea.OverlapPoint(_position);
	}

	/// <summary>Whether the place lies in the safe box around the panel.</summary>
	private bool IsInSecurityArea(Vector2 _position)
	{
		// The box is centred on the panel. For example, a width of 10 allows x offsets from -5 to
		// 5.
		Vector2 _offset = _position - (Vector2)transform.position;
		return Mathf.Abs(_offset.x) <= securityLimit.width * 0.5f && Mathf.Abs(_offset.y) <= securityLimit.height * 0.5f;
	}

	/// <summary>Where the horizontal aim puts the ball along the start box.</summary>
	private Vector2 GetStartPositionBox()
	{
		// The first horizontal gauge decides the place. With none, the ball starts at the root.
		Vector2 _root = startableAreaBoxRoot.position;
		for (int _i = 0; _i < values.Length; _i++)
			if (values[_i].direction == AimValue.EValueDirection.Horizontal)
			{
				// An empty range puts the ball at the middle. For example, a width of 4 and a
				// ratio of 0.25 give Lerp(-2, 2, 0.25), an x offset of -1; y stays at the root.
				float _ratio = values[_i].maxValue > values[_i].minValue ? Mathf.InverseLerp(values[_i].minValue, values[_i].maxValue, chooseValue_chosenValues[_i]) : 0.5f;
				return _root + new Vector2(Mathf.Lerp(-startableAreaBox.width * 0.5f, startableAreaBox.width * 0.5f, _ratio), 0f);
			}
		return _root;
	}

	private Vector2 GetStartPositionPhysic()
	{
		return RectifyLaunchPosition(GetStartPositionBox());
	}
}
