/*
 * Fills one prize card from a GachaPossiblePrize. The prize's icon name, lowercased, picks the
 * label text, cosmetic sprite and layout values, and it also becomes the reward type handed to the
 * unlock handler. When a currency sprite is given, the main image shows it with the layout used
 * for credits.
 */
using System;
using System.Runtime.CompilerServices;
using Assets.Scripts.Objects;
using Handlers.MenuSceneHandlers;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClawMachinePrizeHandler : MonoBehaviour
{
	public void Init(GachaPossiblePrize prizeData, Sprite currencySprite = null)
	{
		string iconKey = prizeData.icon.ToLower();
		if (currencySprite)
		{
			this.image.sprite = currencySprite;
			// Each offset array is read as position x and y, then width and height, then scale x,
			// y and z.
			float[] creditsOffset = this.GetSpriteOffset("credits", true);
			this.image.rectTransform.anchoredPosition = new Vector2(creditsOffset[0], creditsOffset[1]);
			this.image.rectTransform.sizeDelta = new Vector2(creditsOffset[2], creditsOffset[3]);
			this.image.rectTransform.localScale = new Vector3(creditsOffset[4], creditsOffset[5], creditsOffset[6]);
		}
		this.prizeTypeText.text = this.GetText(iconKey);
		// Keys ending in exslot or exgarage get a second line with the localized InventorySlots
		// text.
		if (iconKey.EndsWith("exslot") || iconKey.EndsWith("exgarage"))
		{
			this.prizeTypeText.text = this.prizeTypeText.text + "\n" + Localization.Get("InventorySlots");
		}
		this.unlockHandler.rewardType = iconKey;
		float[] spriteOffset = this.GetSpriteOffset(iconKey, false);
		this.cosmeticImage.sprite = this.GetCosmeticSprite(iconKey);
		this.cosmeticImage.rectTransform.anchoredPosition = new Vector2(spriteOffset[0], spriteOffset[1]);
		this.cosmeticImage.rectTransform.sizeDelta = new Vector2(spriteOffset[2], spriteOffset[3]);
		this.cosmeticImage.rectTransform.localScale = new Vector3(spriteOffset[4], spriteOffset[5], spriteOffset[6]);
		Vector3 scaleOffset = this.GetScaleOffset(iconKey, false);
		// The scale offset adds to the image's current scale rather than replacing it, so it
		// stacks on the credits scale set above.
		this.image.rectTransform.localScale = new Vector3(this.image.rectTransform.localScale.x + scaleOffset.x, this.image.rectTransform.localScale.y + scaleOffset.y, this.image.rectTransform.localScale.z + scaleOffset.z);
	}

	private float[] GetSpriteOffset(string type, bool isCached)
	{
		return null;
	}

	private Vector3 GetScaleOffset(string type, bool isCached)
	{
		return default(Vector3);
	}

	private string GetText(string type)
	{
		return null;
	}

	private Sprite GetCosmeticSprite(string type)
	{
		return null;
	}

	public global::UnityEngine.UI.Image image;

	public global::TMPro.TextMeshProUGUI prizeTypeText;

	public global::Handlers.MenuSceneHandlers.DailyUnlockRewardHandler unlockHandler;

	public global::UnityEngine.UI.Image cosmeticImage;

	public global::UnityEngine.Sprite[] cosmeticSprites;
}
