public partial class GachaCardHandler
{
	/// <summary>The card turns face down again (its frame shows the card's back).</summary>
	public void UnflipCard() => ResetFrameSprite();
}
