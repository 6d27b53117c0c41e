using UnityEngine;

/// <summary>
/// The game camera's effects: a shake (noise) of a strength for some seconds, applied around the
/// camera's place.
/// </summary>
public partial class CameraHandler : MonoBehaviour
{
	public static CameraHandler Instance { get; private set; }

	private float noiseUntil;

	private float noiseStrength;

	private Vector3 restPosition;

	private void Awake()
	{
		Instance = this;
		this.restPosition = this.transform.localPosition;
	}

	/// <summary>Shakes the camera with the strength for the seconds given.</summary>
	public void TriggerNoise(float strength, float duration)
	{
		this.noiseStrength = strength;
		this.noiseUntil = Time.time + duration;
	}

	private void LateUpdate()
	{
		if (Time.time < this.noiseUntil)
		{
			this.transform.localPosition = this.restPosition + (Vector3)(Random.insideUnitCircle * this.noiseStrength * 0.01f);
		}
		else if (this.noiseStrength != 0f)
		{
			this.noiseStrength = 0f;
			this.transform.localPosition = this.restPosition;
		}
	}
}
