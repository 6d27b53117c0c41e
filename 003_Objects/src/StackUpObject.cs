/*
 * Plays a random impact clip when this object hits another rigidbody that is not on the Walls
 * layer, but only if the hit is hard enough.
 */
using UnityEngine;

public class StackUpObject : MonoBehaviour
{
	[SerializeField] private AudioSource  audioSource;
	[SerializeField] private AudioClip[]  sfxList;
	[SerializeField] private float        minSqrtVelocityToPlaySound;

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if(collision.gameObject.layer != LayerMask.NameToLayer("Walls"))
		{
			if(collision.gameObject.GetComponent<Rigidbody2D>())
			{
				Vector2 relativeVelocity = collision.relativeVelocity;
				// This is the squared speed, so the threshold is in squared units; e.g. a relative
				// velocity of (3,4) gives 25.
				float sqrtVelocity = relativeVelocity.x * relativeVelocity.x + relativeVelocity.y * relativeVelocity.y;

				if(sqrtVelocity > minSqrtVelocityToPlaySound)
				{
					// The integer Random.Range excludes its upper end, so any clip in the list can
					// be picked.
					audioSource.PlayOneShot(sfxList[Random.Range(0, sfxList.Length)]);
				}
			}
		}
	}
}
