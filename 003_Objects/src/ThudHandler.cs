/*
 * Receives 2D collisions and returns early for any whose object is not tagged Player.
 */
using UnityEngine;

public class ThudHandler : MonoBehaviour
{
	public AudioSource parentSource;

	[SerializeField]
	private AudioClip thudClip;

	private int thudCount;

	private void OnCollisionEnter2D(Collision2D collision)
	{
		if (!collision.gameObject.CompareTag("Player"))
			return;
	}
}
