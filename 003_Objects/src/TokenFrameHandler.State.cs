using UnityEngine;

/// <summary>
/// The frame's currency icon, the object it shows (its token text), and its state (0 the normal
/// view; others, e.g. 6, the info view), played by its animator.
/// </summary>
public partial class TokenFrameHandler
{
	[SerializeField]
	private Sprite currencyIcon;

	[SerializeField]
	private Animator frameAnimator;

	public int TokenFrameState { get; private set; }

	public GameObject activeObject => currentTokenText != null ? currentTokenText.gameObject : null;

	public void SetCurrencySprite()
	{
		if (currencySprite != null && currencyIcon != null)
			currencySprite.sprite = currencyIcon;
	}

	public void ChangeTokenFrameState(int state)
	{
		TokenFrameState = state;
		if (frameAnimator != null)
			frameAnimator.SetInteger("State", state);
	}
}
