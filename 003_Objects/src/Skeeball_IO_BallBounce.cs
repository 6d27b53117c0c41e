using UnityEngine;

public class Skeeball_IO_BallBounce : MonoBehaviour
{
	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private AudioClip bounceSound;

	/// <summary>
	/// Collisions below this velocity are meant to stay silent.
	/// </summary>
	private const float BOUNCE_SOUND_MINIMUM_VELOCITY = 80f;

	/// <summary>
	/// Divides impact velocity into a volume level.
	/// </summary>
	private const float BOUNCE_SOUND_VOLUME_DIVISOR = 1000f;

	private void OnCollisionEnter2D(Collision2D collision)
	{
	}
}
