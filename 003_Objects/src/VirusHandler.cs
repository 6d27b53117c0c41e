using UnityEngine;

public class VirusHandler : MonoBehaviour
{
	[Header("Refs")]
	[SerializeField]
	private Rigidbody2D rb;

	[SerializeField]
	private Animator animator;

	[SerializeField]
	private Collider2D physicCollider;

	/// <summary>
	/// Hits remaining before the virus is destroyed.
	/// </summary>
	private float life;

	private DestroyVirus_IO parentScript;
}
