/*
 * Plays a bounce sound when this object hits something with a relative speed of at least 80. The
 * volume is the speed divided by 1000, capped at 1, so a speed of 250 plays at 0.25.
 */
using UnityEngine;

public class Skeeball_IO_BallBounce : MonoBehaviour
{
	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private AudioClip bounceSound;

	private const float BOUNCE_SOUND_MINIMUM_VELOCITY = 80f;

	private const float BOUNCE_SOUND_VOLUME_DIVISOR = 1000f;

	/// <summary>A hard enough bounce is heard, louder the harder.</summary>
	private void OnCollisionEnter2D(Collision2D collision)
	{
		float velocity = collision.relativeVelocity.magnitude;
		if (velocity < BOUNCE_SOUND_MINIMUM_VELOCITY || audioSource == null || bounceSound == null)
			return;
		audioSource.PlayOneShot(bounceSound, Mathf.Clamp01(velocity / BOUNCE_SOUND_VOLUME_DIVISOR));
	}
}
