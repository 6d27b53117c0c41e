/*
 * Fills one gacha prize card. SetupGachaCard clears the card, shows the loading placeholder, then
 * branches on the prize's cosmetics code. With useDuplicate the image is loaded from the prize's
 * remote link through SwitchUnlockableSprite; otherwise a fixed sprite from the offer data is
 * used. The frame comes from the offer data's frame arrays by rarity, and many branches then set
 * it back to the default card frame. ResetCard and SetLoadingObj run first: between them they
 * clear sprites, materials and texts and hide every category container, so only the branch's own
 * container ends up visible.
 */
using Assets.Scripts.Controllers.Menus.Gacha;
using Assets.Scripts.Objects;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class GachaCardHandler : MonoBehaviour
{
	public void SetupGachaCard(GachaPrize prize, OfferSpriteData offerSpriteData, bool useDuplicate)
	{
		// ResetCard clears content but leaves the containers as they were; SetLoadingObj then
		// hides them all and keeps the loading object on.
		this.ResetCard();
		this.SetLoadingObj(true);
		this.cachedPrize = prize;
		// In this path codes 1 and 4 share the goose container, and only code 1 shows the goose
		// image itself. rarity indexes the frame arrays, so each array needs an entry for every
		// rarity value that occurs.
		if (useDuplicate)
		{
			if (prize.cosmetics == 1 || prize.cosmetics == 4)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				if (prize.cosmetics == 1)
				{
					this.goose.SetActive(true);
				}
				// The goose path turns loading off and shows its container right after starting
				// the remote load.
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Goose, prize.loadedItem);
				this.SetLoadingObj(false);
				this.gooseObj.SetActive(true);
			}
			else if (prize.cosmetics == 2)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.fartObj.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Farts, prize.loadedItem);
				// For codes 2, 3 and 6 the rarity frame set above is replaced by the default frame
				// straight away. Code 7 keeps its player card frame, and the goose-style codes
				// keep the basic frame.
				this.ResetFrameSprite();
			}
			else if (prize.cosmetics == 3)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.petObj.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Pets, prize.loadedItem);
				this.ResetFrameSprite();
			}
			else if (prize.cosmetics == 6)
			{
				this.frame.sprite = offerSpriteData.bannerFrames[(int)prize.rarity];
				this.bannerObj.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Banners, prize.loadedItem);
				this.ResetFrameSprite();
			}
			else if (prize.cosmetics == 7)
			{
				this.frame.sprite = offerSpriteData.playercardFrames[(int)prize.rarity];
				this.playerCardObj.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Cards, prize.loadedItem);
			}
			else if (prize.cosmetics == 5)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.ResetFrameSprite();
				this.spriteObj.SetActive(true);
				this.spriteTextObj.SetActive(true);
				// Code 5 shows the pack sprite with the prize value as text, so a value of 50
				// reads "+50".
				this.spriteText.text = "+" + prize.value;
				this.packSprite.sprite = offerSpriteData.packSprites;
				this.packSprite.preserveAspect = true;
			}
			else if (prize.cosmetics == 8)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.goose.SetActive(true);
				// Codes 8, 9 and 10 all show the goose container and the goose image, loading a
				// hat, clothes or eyes sprite into their own images.
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hat, prize.loadedItem);
				this.SetLoadingObj(false);
				this.gooseObj.SetActive(true);
			}
			else if (prize.cosmetics == 9)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.goose.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, prize.loadedItem);
				this.SetLoadingObj(false);
				this.gooseObj.SetActive(true);
			}
			else if (prize.cosmetics == 10)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.goose.SetActive(true);
				this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, prize.loadedItem);
				this.SetLoadingObj(false);
				this.gooseObj.SetActive(true);
				return;
			}
		}
		else
		{
			// Without useDuplicate every matched branch ends with the default frame, so the rarity
			// frame set first does not stay.
			if (prize.cosmetics == 1 || prize.cosmetics == 4)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				if (prize.cosmetics == 1)
				{
					this.goose.SetActive(true);
				}
				this.gooseObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 2)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.fart.sprite = offerSpriteData.fart;
				// preserveAspect is on only when the sprite's texture is taller than wide: a 256
				// by 512 texture keeps its aspect, while a 512 by 256 one is stretched to fill the
				// image.
				this.fart.preserveAspect = this.fart.sprite.texture.width < this.fart.sprite.texture.height;
				this.fartObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 3)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.pet.sprite = offerSpriteData.pet;
				this.pet.preserveAspect = this.pet.sprite.texture.width < this.pet.sprite.texture.height;
				this.petObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 6)
			{
				this.frame.sprite = offerSpriteData.bannerFrames[(int)prize.rarity];
				this.banner.sprite = offerSpriteData.banner;
				this.banner.preserveAspect = this.banner.sprite.texture.width < this.banner.sprite.texture.height;
				this.bannerObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 7)
			{
				this.frame.sprite = offerSpriteData.playercardFrames[(int)prize.rarity];
				this.playerCard.sprite = offerSpriteData.playerCard;
				this.playerCard.preserveAspect = this.playerCard.sprite.texture.width < this.playerCard.sprite.texture.height;
				this.playerCardObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 5)
			{
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.spriteObj.SetActive(true);
				this.spriteTextObj.SetActive(true);
				this.spriteText.text = "+" + prize.value;
				this.packSprite.sprite = offerSpriteData.packSprites;
				this.packSprite.preserveAspect = true;
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 8)
			{
				// Hat, clothes and eyes turn loading off before setting their sprite; the other
				// codes leave the loading object as SetLoadingObj left it.
				this.SetLoadingObj(false);
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.hat.sprite = offerSpriteData.hat;
				this.hat.preserveAspect = this.hat.sprite.texture.width < this.hat.sprite.texture.height;
				this.gooseObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 9)
			{
				this.SetLoadingObj(false);
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.clothes.sprite = offerSpriteData.clothes;
				this.clothes.preserveAspect = this.clothes.sprite.texture.width < this.clothes.sprite.texture.height;
				this.gooseObj.SetActive(true);
				this.ResetFrameSprite();
				return;
			}
			if (prize.cosmetics == 10)
			{
				this.SetLoadingObj(false);
				this.frame.sprite = offerSpriteData.basicPieceFrames[(int)prize.rarity];
				this.eyes.sprite = offerSpriteData.eyes;
				this.eyes.preserveAspect = this.eyes.sprite.texture.width < this.eyes.sprite.texture.height;
				this.gooseObj.SetActive(true);
				this.ResetFrameSprite();
			}
		}
	}

	private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
	{
		// A non-empty remoteLink is handed to the loader with a per-type third argument: 1 for
		// goose, 1.1 for fart, pet, banner and card, and 1.35 for hat, clothes and eyes. Without a
		// link most types get the default inactive material, while fart and hat are left
		// unchanged.
		if (type == BaseUnlockablePrefabHandler.UnlockableType.Goose)
		{
			if (unlockable.remoteLink != null && unlockable.remoteLink != "")
			{
				// The goose is a GameObject, so its Image component is looked up on each call.
				GachaLoadingController.Instance.LoadSpriteFromFirebase(this.goose.GetComponent<Image>(), unlockable.remoteLink, 1F);
				return;
			}
			this.goose.GetComponent<Image>().material = GachaLoadingController.Instance.DefaultInActiveMaterial;
			return;
		}
		else if (type == BaseUnlockablePrefabHandler.UnlockableType.Farts)
		{
			if (unlockable.remoteLink != null && unlockable.remoteLink != "")
			{
				GachaLoadingController.Instance.LoadSpriteFromFirebase(this.fart, unlockable.remoteLink, 1.1f);
				return;
			}
		}
		else
		{
			if (type == BaseUnlockablePrefabHandler.UnlockableType.Pets)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.pet, unlockable.remoteLink, 1.1f);
					return;
				}
				this.pet.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
				return;
			}
			else if (type == BaseUnlockablePrefabHandler.UnlockableType.Banners)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.banner, unlockable.remoteLink, 1.1f);
					return;
				}
				this.banner.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
				return;
			}
			else if (type == BaseUnlockablePrefabHandler.UnlockableType.Cards)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.playerCard, unlockable.remoteLink, 1.1f);
					return;
				}
				this.playerCard.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
				return;
			}
			else if (type == BaseUnlockablePrefabHandler.UnlockableType.Hat)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.hat, unlockable.remoteLink, 1.35f);
					return;
				}
			}
			else if (type == BaseUnlockablePrefabHandler.UnlockableType.Clothes)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.clothes, unlockable.remoteLink, 1.35f);
					return;
				}
				this.clothes.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
				return;
			}
			else if (type == BaseUnlockablePrefabHandler.UnlockableType.Eyes)
			{
				if (unlockable.remoteLink != null && unlockable.remoteLink != "")
				{
					GachaLoadingController.Instance.LoadSpriteFromFirebase(this.eyes, unlockable.remoteLink, 1.35f);
					return;
				}
				this.eyes.material = GachaLoadingController.Instance.DefaultInActiveMaterial;
			}
		}
	}

	private void SetLoadingObj(bool enable)
	{
		// Hides every category container and sets only the loading object; the goose image itself
		// is switched off by ResetCard.
		this.gooseObj.SetActive(false);
		this.fartObj.SetActive(false);
		this.petObj.SetActive(false);
		this.bannerObj.SetActive(false);
		this.spriteObj.SetActive(false);
		this.playerCardObj.SetActive(false);
		this.loadingObj.SetActive(enable);
	}

	public void ResetCard()
	{
		// Clears sprites, materials and texts from every slot and turns loading on; the containers
		// stay as they were until SetLoadingObj runs.
		this.cachedPrize = null;
		this.frame.sprite = this.defaultCard;
		this.goose.SetActive(false);
		this.fart.sprite = null;
		this.pet.sprite = null;
		this.banner.sprite = null;
		this.playerCard.sprite = null;
		this.hat.sprite = null;
		this.clothes.sprite = null;
		this.eyes.sprite = null;
		this.packSprite.sprite = null;
		this.spriteText.text = "";
		this.currencyValueText.text = "";
		this.currencyTypeText.text = "";
		this.cosmeticTitle.text = "";
		this.currencyDescriptionText.text = "";
		this.goose.GetComponent<Image>().material = null;
		this.pet.material = null;
		this.banner.material = null;
		this.playerCard.material = null;
		this.hat.material = null;
		this.clothes.material = null;
		this.eyes.material = null;
		this.cosmeticTypeSprite.sprite = null;
		this.cosmeticTypeFrame.sprite = null;
		// Unity's object-to-bool conversion skips this when the outline image is unassigned or
		// destroyed.
		if (this.cosmeticTypeOutlineSprite)
		{
			this.cosmeticTypeOutlineSprite.sprite = null;
		}
		this.cosmeticTypeSprite.color = Color.white;
		this.cosmeticTypeFrame.color = Color.white;
		this.loadingObj.SetActive(true);
	}

	private void ResetFrameSprite()
	{
		// Used by most setup branches to replace the rarity frame with the default card sprite.
		this.frame.sprite = this.defaultCard;
	}

	[Header("Card")]
	[SerializeField]
	private Image frame;

	[SerializeField]
	private Image card;

	[SerializeField]
	private Sprite defaultCard;

	[SerializeField]
	private CanvasGroup cv;

	[Header("Limited Banner")]
	[SerializeField]
	private Image limitedFrame;

	[SerializeField]
	private TMP_Text limitedText;

	[Header("Cosmetic Section")]
	[SerializeField]
	private GameObject loadingObj;

	/// <summary>
	/// Container for goose, hat, clothes and eyes content.
	/// </summary>
	[SerializeField]
	private GameObject gooseObj;

	/// <summary>
	/// Goose figure whose Image receives goose sprites and materials. It is switched on for code 1,
	/// and for codes 8 to 10 in the useDuplicate path.
	/// </summary>
	[SerializeField]
	private GameObject goose;

	[SerializeField]
	private Image eyes;

	[SerializeField]
	private Image hat;

	[SerializeField]
	private Image clothes;

	[SerializeField]
	private GameObject fartObj;

	[SerializeField]
	private Image fart;

	[SerializeField]
	private GameObject petObj;

	[SerializeField]
	private Image pet;

	[SerializeField]
	private GameObject bannerObj;

	[SerializeField]
	private Image banner;

	[SerializeField]
	private GameObject playerCardObj;

	[SerializeField]
	private Image playerCard;

	[SerializeField]
	private TMP_Text cosmeticTitle;

	[SerializeField]
	private Image cosmeticTypeFrame;

	[SerializeField]
	private Image cosmeticTypeSprite;

	[SerializeField]
	private Image cosmeticTypeOutlineSprite;

	[Header("Custom Cosmetic Sprite")]
	[SerializeField]
	private GameObject spriteObj;

	[SerializeField]
	private Image packSprite;

	[SerializeField]
	private GameObject spriteTextObj;

	[SerializeField]
	private TMP_Text spriteText;

	[SerializeField]
	private GameObject currencyTextObj;

	[SerializeField]
	private TMP_Text currencyValueText;

	[SerializeField]
	private TMP_Text currencyTypeText;

	[SerializeField]
	private GameObject currencyDescriptionObj;

	[SerializeField]
	private TMP_Text currencyDescriptionText;

	private GachaPrize cachedPrize;
}
