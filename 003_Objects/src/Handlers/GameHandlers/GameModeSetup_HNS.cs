/*
 * Adds inspector settings for the Sniper and Owl roles to the base setup. These are detection
 * colors, a fade curve and sounds for the Sniper, and sensor sound curves and clips for the Owl.
 * It also holds crosshair and minimap circle prefabs.
 */
using UnityEngine;

namespace Handlers.GameHandlers;

public partial class GameModeSetup_HNS : GameModeSetup
{
	[Separator("Sniper")]
	public Color detectionFoundColor;

	public Color detectionUnfoundColor;

	/// <summary>
	/// The curve's time span and value range come from the inspector, so the code that samples it
	/// sets the scale.
	/// </summary>
	public AnimationCurve detectionCircleFadeoutCurve;

	public AudioClip SniperKillSound;

	[Separator("Owl")]
	public AnimationCurve owlSensorSoundSpeedCurve;

	public AnimationCurve owlSensorSoundVolumeCurve;

	public AnimationCurve owlSensorSoundPitchCurve;

	public AudioClip owlSensorSound;

	public AudioClip owlPickpocketSound;

	public AudioClip owlLightSabotageSound;

	[Separator("Crosshair specific")]
	public GameObject crosshairPrefab;

	[Separator("Minimap specific")]
	public GameObject miniMapCirclePrefab;
}
