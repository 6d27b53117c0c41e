/*
 * Holds a friend gift entry's inspector-assigned box image, name label and open button, plus a
 * cached gift type and offer. The label, button and cached values are exposed through getter-only
 * properties.
 */
using Assets.Scripts.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class FriendGiftUI : MonoBehaviour
{
	// Fields
	[SerializeField]
	private Image giftbox; // 0x20
	[SerializeField]
	private TMP_Text friendNameText; // 0x28
	[SerializeField]
	private Button openGiftButton; // 0x30
	private GiftboxEffects giftboxHandler; // 0x38
	private GiftboxEffects.GiftType cachedGiftType; // 0x40
	private GiftOffers cachedGiftOffer; // 0x48

	// Properties
	public TMP_Text FriendNameText
	{
		get { return this.friendNameText; }
	}

	public Button OpenGiftButton
	{
		get { return this.openGiftButton; }
	}

	public GiftboxEffects.GiftType GiftType
	{
		get { return this.cachedGiftType; }
	}

	/// <summary>
	/// Returns the cached offer as stored; reading it does not look anything up again.
	/// </summary>
	public GiftOffers GiftOffer
	{
		get { return this.cachedGiftOffer; }
	}
}
