using System.Collections.Generic;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Friends;
namespace Handlers.MenuSceneHandlers;

public partial class OpeningGiftPanelHandler : MonoBehaviour
{
	/// <summary>
	/// The gifts not opened yet, by their unlockable (as the friends' poll reports them).
	/// </summary>
	private Dictionary<string, Gift> gifts;

	[SerializeField]
	private GenericSelectionHandler giftSelector;

	[SerializeField]
	private Image fadeToBlackImage;

	[SerializeField]
	private GiftboxEffects giftBoxEffects;

	[SerializeField]
	private GameObject giftBoxEffectsParent;

	[SerializeField]
	private MainUIButtonHandler openGiftButton;

	[SerializeField]
	private Button gamepadMapChanger;

	[SerializeField]
	private Button backButton;

	private bool openingGift;

	/// <summary>
	/// The gifts the player received and has not opened (the friends' poll's) become the chooser's; the open button works
	/// while there is one and none is being opened.
	/// </summary>
	public void InitializeAvailableGifts()
	{
		gifts = new Dictionary<string, Gift>();
		Dictionary<string, Gift> received = FriendManager.Instance != null ? FriendManager.Instance.friendsList?.gifts : null;
		foreach (KeyValuePair<string, Gift> gift in received ?? new Dictionary<string, Gift>())
			if (gift.Value != null && gift.Value.giftOpenedAt == 0)
				gifts[gift.Key] = gift.Value;
		giftSelector.SetItemCount(gifts.Count);
		openGiftButton.SetInteractable(gifts.Count > 0 && !openingGift);
	}
}
