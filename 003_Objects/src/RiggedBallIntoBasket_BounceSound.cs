/// <summary>
/// Holds inspector-assigned references to an audio source, an array of audio clips and a 2D
/// collider, plus two float constants.
/// </summary>
public class RiggedBallIntoBasket_BounceSound : UnityEngine.MonoBehaviour
{
	[UnityEngine.SerializeField]
	private UnityEngine.AudioSource audioSource;

	[UnityEngine.SerializeField]
	private UnityEngine.AudioClip[] bounceSounds;

	[UnityEngine.SerializeField]
	private UnityEngine.Collider2D containingTrigger;

	private const float BOUNCE_SOUND_MINIMUM_VELOCITY = 80f;

	private const float BOUNCE_SOUND_VOLUME_DIVISOR = 1000f;
}
