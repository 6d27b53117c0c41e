/*
 * Holds a static Instance slot, the serialized boulder animator, collider, audio source, clip and
 * sound range, plus two animator hash fields and a rolling flag.
 */
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;

public class MayanBoulderHandler : MonoBehaviour
{
	public static MayanBoulderHandler Instance;

	private int ballRollHash;

	private int boulderIdleHash;

	[SerializeField]
	private Animator boulderAnimator;

	[SerializeField]
	private Collider2D boulderCollider;

	[SerializeField]
	private AudioSource audioSource;

	[SerializeField]
	private AudioClip boulderSound;

	[SerializeField]
	private float playerSoundRange;

	private bool ballRolling;
}
