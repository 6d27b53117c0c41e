using System;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Skeeball_IO : TaskPanel
{
	/// <summary>
	/// Serializable width/height pair so inspector-set sizes (startable area, security limit) stay
	/// grouped.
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

	[Serializable]
	public class AimValue
	{
		/// <summary>
		/// ConditionalField shows gaugeFill only for Gauge and the reticle fields only for Reticle,
		/// so renaming these values breaks those inspector conditions.
		/// </summary>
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

		/// <summary>
		/// The "type" string must match the field name above; renaming the field silently breaks
		/// the condition.
		/// </summary>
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

		/// <summary>
		/// Runtime state, not serialized; the inspector only sets the range, curve and speed.
		/// </summary>
		private float dynamicValue;

		private bool isIncreasing;

		public AimValue()
		{
		}

		public void Reset()
		{
		}

		public float Update(float _deltaTime)
		{
			return default(float);
		}

		public void UpdateVisual()
		{
		}

		public float GetValue()
		{
			return default(float);
		}
	}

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

		/// <summary>
		/// The inspector range keeps timeToFall between 0.01 and 2 seconds, so it can never be set
		/// to zero there.
		/// </summary>
		[Header("Tweaks")]
		[Range(0.01f, 2f)]
		public float timeToFall;

		public void Show(bool _simulate, bool _rolling)
		{
		}

		public void Hide()
		{
		}

		public Ball()
		{
		}
	}

	/// <summary>
	/// Steps are listed in play order, from ChooseValue through Ended; Inactive sits outside that
	/// flow.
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

	/// <summary>
	/// Width and height of the area where a launch may start, set alongside startableAreaBoxRoot.
	/// </summary>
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

	/// <summary>
	/// Base launch force; curveFactorLaunchImpulse is a separate curve intended to scale it.
	/// </summary>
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

	/// <summary>
	/// Score threshold for switching from endScoreTextFormat to endScorePerfectTextFormat.
	/// </summary>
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

	/// <summary>
	/// Per-run progress fields, prefixed by the step that uses them.
	/// </summary>
	private int chooseValue_stepIndex;

	private float[] chooseValue_chosenValues;

	private float launch_startTime;

	private float launch_ratioTime;

	private Vector2 launch_startPos;

	private float physic_gravity;

	private float ending_startTime;

	private Vector2 ending_startPos;

	private bool ending_instantShot;

	private Skeeball_IO_Hole ending_endHole;

	private float ended_timeIterator;

	/// <summary>
	/// Points threshold tied to ACHIEVEMENT_ID for the achievement.
	/// </summary>
	private const int ACHIEVEMENT_POINTS = 500;

	private const int ACHIEVEMENT_ID = 100080250;

	/// <summary>
	/// Writes go through this property, giving one place to hook step transitions.
	/// </summary>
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
	}

	private void OnDisable()
	{
	}

	private void ResetValues()
	{
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
	}

	public void OnButtonClick()
	{
	}

	public void Step_ChooseValue()
	{
	}

	public void Step_Launch()
	{
	}

	public void Step_Physic()
	{
	}

	public void Step_Ending(Skeeball_IO_Hole _hole = null)
	{
	}

	public void Step_End(Skeeball_IO_Hole _hole = null)
	{
	}

	private void PlayShotSound()
	{
	}

	private void PlayScoreSound()
	{
	}

	private void PlaySuperScoreSound()
	{
	}

	private bool IsTouchingHole(in Vector2 _launchPosition, out Skeeball_IO_Hole _hole)
	{
		_hole = null;
		return default(bool);
	}

	private Vector2 RectifyLaunchPosition(in Vector2 _launchPosition)
	{
		return default(Vector2);
	}

	private bool IsInLimitArea(Vector2 _position)
	{
		return default(bool);
	}

	private bool IsInSecurityArea(Vector2 _position)
	{
		return default(bool);
	}

	private Vector2 GetStartPositionBox()
	{
		return default(Vector2);
	}

	private Vector2 GetStartPositionPhysic()
	{
		return default(Vector2);
	}
}
