using Objects;
using UnityEngine.UI;

public partial class AchievementRewardUI
{
	/// <summary>The buy button shows for an unlockable the player does not own, usable while it is on offer.</summary>
	private void SetBuyButton(UnlockableInfo unlockableInfo, bool isOwned)
	{
		this.buyButton.gameObject.SetActive(!isOwned);
		this.buyButton.interactable = !isOwned && unlockableInfo.isAvailable;
	}

	/// <summary>Puts the unlockable's picture on the image; the loading mark shows while it has none.</summary>
	private void SetUnlockableSprite(Image image, UnlockableInfo unlockableInfo)
	{
		image.sprite = unlockableInfo.sprite;
		this.loadingAnim.SetActive(unlockableInfo.sprite == null);
	}
}
