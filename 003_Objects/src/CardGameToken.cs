using UnityEngine;

/// <summary>
/// A seat's token on the card table: its picture, tinted with the seat's colour, and its body.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Rigidbody2D))]
public class CardGameToken : MonoBehaviour
{
	public CardGamePlayer player;

	public SpriteRenderer tokenImage => this.image != null ? this.image : this.image = this.GetComponent<SpriteRenderer>();

	public Rigidbody2D rb => this.body != null ? this.body : this.body = this.GetComponent<Rigidbody2D>();

	private SpriteRenderer image;

	private Rigidbody2D body;
}
