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

	/// <summary>The virus takes its place in the panel's game: one hit's life.</summary>
	public void Init(DestroyVirus_IO parent)
	{
		parentScript = parent;
		life = 1f;
		if (physicCollider != null) physicCollider.enabled = true;
	}

	/// <summary>A laser's hit takes its damage off the virus's life; with none left it is destroyed.</summary>
	public void Hit(float damage = 1f)
	{
		if (life <= 0f) return;
		life -= damage;
		if (life > 0f) return;
		if (physicCollider != null) physicCollider.enabled = false;
		if (rb != null) rb.velocity = Vector2.zero;
		if (animator != null) animator.SetTrigger("Destroy");
		gameObject.SetActive(false);
		parentScript.VirusDestroyed(this);
	}
}
