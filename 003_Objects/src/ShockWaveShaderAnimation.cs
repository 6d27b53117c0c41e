/*
 * Holds the setup for a shader-driven UI shockwave, and because of ExecuteInEditMode it also runs
 * in the editor. The shader carries two wave slots, A and B, each with a center, radius,
 * distortion strength, width and tint.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ShockWaveShaderAnimation : MonoBehaviour
{
	/// <summary>
	/// Each name must match a property in the shockwave shader; the B names mirror the A names.
	/// </summary>
	private const string CST_PARAMETER_POSITION_A = "_CenterA";

	private const string CST_PARAMETER_PROGRESS_A = "_RadiusA";

	private const string CST_PARAMETER_STRENGTH_A = "_DistortionStrengthA";

	private const string CST_PARAMETER_WIDTH_A = "_WidthA";

	private const string CST_PARAMETER_TINTWAVE_A = "_TintWaveA";

	private const string CST_PARAMETER_POSITION_B = "_CenterB";

	private const string CST_PARAMETER_PROGRESS_B = "_RadiusB";

	private const string CST_PARAMETER_STRENGTH_B = "_DistortionStrengthB";

	private const string CST_PARAMETER_WIDTH_B = "_WidthB";

	private const string CST_PARAMETER_TINTWAVE_B = "_TintWaveB";

	private const float CST_PARAMETER_POSITION_X_DEFAULT = 0.5f;

	private const float CST_PARAMETER_POSITION_Y_DEFAULT = 0.5f;

	private const float CST_PARAMETER_PROGRESS_DEFAULT = 0f;

	private const float CST_PARAMETER_STRENGTH_DEFAULT = 0.15f;

	private const float CST_PARAMETER_WIDTH_DEFAULT = 0.15f;

	private static Color CST_PARAMETER_TINTWAVE_DEFAULT;

	[Separator("Refs", true)]
	[SerializeField]
	private Material shockWaveMaterial;

	[SerializeField]
	private Graphic[] graphicRenderers;

	[SerializeField]
	private AnimationCurve shockWaveAnimCurve;

	[Separator("Tweaks", true)]
	[SerializeField]
	private float duration;

	/// <summary>
	/// The inspector keeps strength and width within 0 to 1.
	/// </summary>
	[SerializeField]
	[MinMaxRangeAttribute(0f, 1f)]
	private MinMaxRange strength;

	[SerializeField]
	[MinMaxRangeAttribute(0f, 1f)]
	private MinMaxRange width;

	[SerializeField]
	private Gradient waveColor;

	private Material[] materialInstances;

	private Coroutine[] shockWaveCoroutines;

	private int currentShockWaveIndex;
}
