/*
 * Shows one prize entry in a prize list. Initialize stores the unlockable, picks a sprite and its
 * placement by the unlockable's type, then applies the tier banner and glow. A panel must be
 * attached first with one of the two SetPanel overloads: sprite lookups go through the mystery
 * item handler, while tier visuals and selection go through the claw machine panel. The claw
 * machine panel holds the currently selected entry, so selection is single-choice across it.
 * Clicking an entry toggles its checkmark and glow, then refreshes the panel's selected count.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using Newtonsoft.Json;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;

public partial class ClawMachinePrizeUI : MonoBehaviour
{
	public UnlockableInfo UnlockableInfo
	{
		get
		{
			return this.unlockableInfo;
		}
	}

	/// <summary>
	/// A glow made by SetTier is parented to the panel's transform, not to this object, so it is
	/// destroyed here explicitly.
	/// </summary>
	private void OnDestroy()
	{
		if (this.glow != null)
		{
			UnityEngine.Object.Destroy(this.glow);
		}
	}

	/// <summary>
	/// The two SetPanel overloads exclude each other: each stores its own panel and clears the
	/// other, and SetTier branches on which one is non-null.
	/// </summary>
	public void SetPanel(ClawMachinePrizePanel prizePanel)
	{
		this.clawMachinePrizePanel = prizePanel;
		this.mysteryItemPanelHandler = null;
	}

	public void SetPanel(MysteryItemPanelHandler prizePanel)
	{
		this.clawMachinePrizePanel = null;
		this.mysteryItemPanelHandler = prizePanel;
	}

	public void Initialize(UnlockableInfo unlockable, OfferSpriteData offerSpriteData)
	{
		this.unlockableInfo = unlockable;
		// Each listed type maps onto the same handler type. Any other type falls through to None,
		// which hides the banner and card images and leaves the main image's existing sprite in
		// place.
		if (unlockable.type == UnlockableType.Goose)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Goose, unlockable);
		}
		else if (unlockable.type == UnlockableType.Hat)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hat, unlockable);
		}
		else if (unlockable.type == UnlockableType.Eyes)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, unlockable);
		}
		else if (unlockable.type == UnlockableType.Clothes)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, unlockable);
		}
		else if (unlockable.type == UnlockableType.Farts)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Farts, unlockable);
		}
		else if (unlockable.type == UnlockableType.Pets)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Pets, unlockable);
		}
		else if (unlockable.type == UnlockableType.Banners)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Banners, unlockable);
		}
		else if (unlockable.type == UnlockableType.Cards)
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Cards, unlockable);
		}
		else
		{
			this.SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.None, unlockable);
		}
		// This runs after the sprite switch, so a tier sprite written to bannerImage here replaces
		// any banner cosmetic sprite set just before.
		this.SetTier(offerSpriteData);
	}

	private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
	{
		// Starts from a known state with only the main image visible; the banner and card branches
		// below swap which image is shown.
		this.unlockableImage.gameObject.SetActive(true);
		this.bannerImage.gameObject.SetActive(false);
		this.cardImage.gameObject.SetActive(false);
		if (type == BaseUnlockablePrefabHandler.UnlockableType.Goose)
		{
			this.unlockableImage.sprite = this.mysteryItemPanelHandler.gooseUnlockablePrefabHandler.GetGooseMaterialByDataId(unlockable.dataId);
			// Goose placement is keyed by the type name, with the entries read as x, y and z
			// rotation. sizeDelta uses one scale for both width and height, so the image is
			// square.
			this.unlockableImage.rectTransform.localPosition = new Vector3(this.positions[unlockable.type.ToString()][0], this.positions[unlockable.type.ToString()][1], 0f);
			this.unlockableImage.rectTransform.localEulerAngles = new Vector3(0f, 0f, this.positions[unlockable.type.ToString()][2]);
			this.unlockableImage.rectTransform.sizeDelta = new Vector2(this.scales[unlockable.type.ToString()], this.scales[unlockable.type.ToString()]);
			return;
		}
		if (type == BaseUnlockablePrefabHandler.UnlockableType.Hat || type == BaseUnlockablePrefabHandler.UnlockableType.Eyes || type == BaseUnlockablePrefabHandler.UnlockableType.Clothes)
		{
			Sprite sprite;
			// Hats, eyes and clothes first try the cosmetic lookup keyed by materialTexture. On a
			// miss or a null texture they fall back to the handler's sprite by dataId, with no
			// change to position or size.
			if (unlockable.materialTexture != null && Cosmeticsv2a.S().TryGetHatCosmeticV2(unlockable.materialTexture, out sprite, out float cosmeticScale))
			{
				// Eyes are shrunk by a further 0.7, so a lookup scale of 1 becomes 0.7 before the
				// size formula below.
				if (unlockable.type == UnlockableType.Eyes)
				{
					cosmeticScale *= 0.7f;
				}
				this.unlockableImage.sprite = sprite;
				this.unlockableImage.rectTransform.localPosition = new Vector3(this.positions[unlockable.materialTexture][0], this.positions[unlockable.materialTexture][1], 0f);
				this.unlockableImage.rectTransform.localEulerAngles = new Vector3(0f, 0f, this.positions[unlockable.materialTexture][2]);
				// Example: a scale of 100, cosmeticScale of 1, an offset of 0.25 and the fixed 0.8 factor
				// give a size of 100 × 1.25 × 0.8 = 100 on each side.
				this.unlockableImage.rectTransform.sizeDelta = new Vector2(this.scales[unlockable.materialTexture], this.scales[unlockable.materialTexture]) * cosmeticScale * (1f + this.offsets[unlockable.materialTexture]) * 0.8f;
				return;
			}
			this.unlockableImage.sprite = this.mysteryItemPanelHandler.unlockablePrefabHandler.GetUnlockableMaterialByDataId(unlockable.dataId);
			return;
		}
		else
		{
			// Pets and None match no branch below and return with only the main image shown and
			// its sprite unchanged.
			if (type == BaseUnlockablePrefabHandler.UnlockableType.Farts)
			{
				this.unlockableImage.sprite = this.mysteryItemPanelHandler.fartUnlockablePrefabHandler.GetFartMaterialByDataId(unlockable.dataId);
				return;
			}
			if (type == BaseUnlockablePrefabHandler.UnlockableType.Banners)
			{
				this.unlockableImage.gameObject.SetActive(true);
				// dataId must be an integer string here, or int.Parse throws. The main image
				// receives the sprite and is then hidden, so only bannerImage shows it.
				this.unlockableImage.sprite = this.mysteryItemPanelHandler.bannersUnlockablePrefabHandler.GetBannerSpriteById(int.Parse(unlockable.dataId));
				this.bannerImage.sprite = this.unlockableImage.sprite;
				this.bannerImage.gameObject.SetActive(true);
				this.unlockableImage.gameObject.SetActive(false);
				return;
			}
			if (type == BaseUnlockablePrefabHandler.UnlockableType.Cards)
			{
				// Same pattern as banners, with cardImage as the visible copy.
				this.unlockableImage.sprite = this.mysteryItemPanelHandler.playerCardPrefabHandler.GetCardSpriteById(int.Parse(unlockable.dataId));
				this.cardImage.sprite = this.unlockableImage.sprite;
				this.cardImage.gameObject.SetActive(true);
				this.unlockableImage.gameObject.SetActive(false);
			}
			return;
		}
	}

	private void SetTier(OfferSpriteData offerSpriteData)
	{
		// Without a claw machine panel only the tier banner is set, and only if a mystery item
		// handler is attached; no border or glow is used.
		ClawMachinePrizePanel clawMachinePrizePanel = this.clawMachinePrizePanel;
		if (clawMachinePrizePanel == null)
		{
			if (this.mysteryItemPanelHandler != null)
			{
				this.bannerImage.sprite = this.mysteryItemPanelHandler.GetTierBannerByTier((EUnlockableTier)this.unlockableInfo.quality);
			}
			return;
		}
		this.border.gameObject.SetActive(true);
		// A null offerSpriteData takes the banner and glow from the panel's per-tier lookups;
		// otherwise they come from the offer arrays indexed by quality.
		if (offerSpriteData == null)
		{
			this.bannerImage.sprite = clawMachinePrizePanel.GetTierBannerByTier((EUnlockableTier)this.unlockableInfo.quality);
			if (this.glow == null)
			{
				// The glow is created once and reused on later calls. It is placed first among the
				// panel's children so it draws behind them, and it stays hidden until this entry
				// is selected.
				this.glow = UnityEngine.Object.Instantiate<GameObject>(clawMachinePrizePanel.GetTierGlowByTier((EUnlockableTier)this.unlockableInfo.quality), clawMachinePrizePanel.transform, false);
				this.glow.transform.localScale = Vector3.one;
				this.glow.transform.SetSiblingIndex(0);
				this.glow.SetActive(false);
				return;
			}
		}
		else
		{
			// Guards against a quality past the end of the banner array, e.g. quality 3 with three
			// banners. The entry then keeps its previous banner and gets no new glow.
			if (offerSpriteData.prizePanelTier0Banners.Length <= (int)this.unlockableInfo.quality)
			{
				Debug.LogError(string.Concat(new string[]
				{
					"Unlockable ",
					this.unlockableInfo.name,
					" of id: ",
					this.unlockableInfo.dataId,
					" has an unlockable quality of ",
					this.unlockableInfo.quality.ToString(),
					" that is above max!!"
				}));
				return;
			}
			this.bannerImage.sprite = offerSpriteData.prizePanelTier0Banners[(int)this.unlockableInfo.quality];
			if (this.glow == null)
			{
				this.glow = UnityEngine.Object.Instantiate<GameObject>(offerSpriteData.prizePanelTier0Glows[(int)this.unlockableInfo.quality], clawMachinePrizePanel.transform, false);
				this.glow.transform.localScale = Vector3.one;
				this.glow.transform.SetSiblingIndex(0);
				this.glow.SetActive(false);
			}
		}
	}

	public void SelectUnlockable()
	{
		// Clicks on a non-interactable button are ignored, so neither the selection nor the count
		// changes.
		if (!this.button.interactable)
		{
			return;
		}
		// Clicking the selected entry clears the selection; clicking while nothing or another
		// entry is selected moves the selection here. The selected count is refreshed in every
		// case that passes the button check.
		if (this.clawMachinePrizePanel.GetSelectedUnlockableUI() == null)
		{
			this.SelectUnlockableWithSound();
		}
		else if (this.clawMachinePrizePanel.GetSelectedUnlockableUI() == this)
		{
			this.clawMachinePrizePanel.SetSelectedUnlockableUI(null);
			// Reads the panel's selection back after clearing it, so the checkmark follows what
			// the panel reports.
			this.checkmark.SetActive(this.clawMachinePrizePanel.GetSelectedUnlockableUI() == this);
			this.glow.SetActive(false);
			OrangeSounds.Instance.PlaySound(45, float.NaN, float.NaN, float.NaN);
		}
		else
		{
			this.SelectUnlockableWithSound();
		}
		this.clawMachinePrizePanel.UpdateSelectedCount();
	}

	private void SelectUnlockableWithSound()
	{
		if (this.clawMachinePrizePanel.GetSelectedUnlockableUI() == this)
		{
			return;
		}
		// Clears the previous entry's checkmark and glow before taking over, so that entry no
		// longer shows as selected.
		if (this.clawMachinePrizePanel.GetSelectedUnlockableUI() != null)
		{
			this.clawMachinePrizePanel.GetSelectedUnlockableUI().checkmark.SetActive(false);
			this.clawMachinePrizePanel.GetSelectedUnlockableUI().glow.SetActive(false);
		}
		this.clawMachinePrizePanel.SetSelectedUnlockableUI(this);
		this.checkmark.SetActive(this.clawMachinePrizePanel.GetSelectedUnlockableUI() == this);
		this.glow.SetActive(true);
		OrangeSounds.Instance.PlaySound(45, float.NaN, float.NaN, float.NaN);
	}

	public void SetGlowActive(bool active)
	{
		this.glow.SetActive(active);
	}

	[Header("UI")]
	[SerializeField]
	private Image border;

	[SerializeField]
	private GameObject loadingAnim;

	[SerializeField]
	private RectTransform rectTransform;

	[SerializeField]
	private Image unlockableImage;

	[SerializeField]
	private Image bannerImage;

	[SerializeField]
	private Image cardImage;

	[SerializeField]
	private GameObject checkmark;

	[SerializeField]
	private GameObject glow;

	public Button button;

	[Header("Gamepad")]
	public Image highlight;

	/// <summary>
	/// Per-key placement read as x, y and z rotation, keyed by type name for geese and by
	/// materialTexture for hats, eyes and clothes.
	/// </summary>
	private Dictionary<string, float[]> positions;

	/// <summary>
	/// Image size per key, used for both width and height.
	/// </summary>
	private Dictionary<string, float> scales;

	/// <summary>
	/// Extra size fraction per materialTexture; 0.25 enlarges the size by 25 percent.
	/// </summary>
	private Dictionary<string, float> offsets;

	private ClawMachinePrizePanel clawMachinePrizePanel;

	private MysteryItemPanelHandler mysteryItemPanelHandler;

	private UnlockableInfo unlockableInfo;
}
