using UnityEngine;

/// <summary>
/// How far the camera's listener hears: the 3D sounds in play reach it from that distance at most.
/// </summary>
public partial class CameraHandler
{
	/// <summary>The distance the listener hears 3D sounds from; 0 until one is set.</summary>
	public float ListenerRange { get; private set; }

	/// <summary>Sets the distance the listener hears from, on every 3D sound source in play.</summary>
	public void SetListenerRange(float range)
	{
		ListenerRange = range;
		foreach (AudioSource source in FindObjectsOfType<AudioSource>())
		{
			if (source.spatialBlend > 0f)
				source.maxDistance = range;
		}
	}
}
