/*
 * Lays out one chat-style message row, either a system message or the last message of an NPC.
 * InitializeNPCMessage copies the NPC's owner, message and unlockables into a PlayableEntityInfo,
 * colours the background from the NPC's appearance, then sizes the row with CheckSizing(true).
 * CheckSizing measures the text word by word to choose between a single-line and an overflow text
 * object. It then sets the row's padding so the bullet and text are centred on screen, and sets
 * the row's height from the text. The CheckXSprite methods pick an unlockable by id or the
 * player's default, and SwitchUnlockableSprite shows it with a copied material tinted from the
 * appearance colours.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class NPCMessageHandler : MonoBehaviour {
	[HideInInspector] public string message;
	[HideInInspector] public string sender;
	bool isLocal;
	bool isSystem;
	bool IsMe;

	public TextMeshProUGUI messageTextOverflowed;
	public TextMeshProUGUI messageTextNormal;
	public RectTransform textOverflowRect;
	public TextMeshProUGUI senderText;
	public TextMeshProUGUI ownerText;
	public GameObject ownerObject;
	public Image icon;
	public Image hat;
	public Image eyes;
	public Image clothes;
	public Image background;
	/// <summary>
	/// Initialize reads index 30, so the array needs at least 31 entries; the NPC path reads index
	/// 0.
	/// </summary>
	public Color[] backgroundColors;
	public ContentSizeFitter sizeFitter;

	public float padding;
	
	/// <summary>
	/// Set only by InitializeNPCMessage; SetColor(-1), the owner prefix in CheckSizing and the
	/// sprite methods all read it.
	/// </summary>
	private PlayableEntityInfo playerInfo;

	/// <summary>
	/// The size fitter is off for the first frame after enabling and comes back on after one yield,
	/// so it first lays out on the next frame.
	/// </summary>
	private void OnEnable() {
		sizeFitter.enabled = false;
		StartCoroutine(CheckSizingAfterDelay());
	}

	private IEnumerator CheckSizingAfterDelay() {
		yield return null;

		sizeFitter.enabled = true;
	}

	public void CheckSizing(bool forceUpdate = false) {
		// Unforced calls do nothing for system messages.
		if(!gameObject.activeInHierarchy) return;
		if(!forceUpdate) {
			if(isSystem) return;
		}

		RectTransform containerTransform = (transform as RectTransform);
		VerticalLayoutGroup containerLayout = GetComponent<VerticalLayoutGroup>();
		HorizontalLayoutGroup childLayout = containerTransform.GetChild(0).GetComponent<HorizontalLayoutGroup>();
		RectTransform childImageTransform = childLayout.transform.GetChild(0).GetComponent<RectTransform>();

		// Fix for warnings of setting layout not implemented in deeper children
		Image temp = childImageTransform.GetComponent<Image>();
		if(temp) {
			temp.raycastTarget = false;
		}
		if(forceUpdate) {
			// Forced sizing sets the bullet image to 110 by 110 before its width is read below.
			childImageTransform.sizeDelta = 110 * Vector2.one;
		}

		float sideMargin = 42;
		// Example: on a 1080 pixel wide screen the limit is 1080 - 84 = 996.
		float width = Screen.width - 2f * sideMargin;
		float bulletWidth = childImageTransform.sizeDelta.x;
		float bulletPadding = childLayout.padding.horizontal;
		if(isSystem) {
			bulletPadding = 2 * bulletPadding;
		}

		bool appendOwnerText = playerInfo != null && forceUpdate;
		string text = message;
		if(appendOwnerText) {
			try {
				// First throws when no account has the sender's uuid; the catch then keeps the
				// text without the owner prefix.
				Objects.AccountInfo npcOwner = playerInfo.Accounts.First(account => account.Uuid == sender);
				text = $"<b>{npcOwner.PlayfabId}</b> grew a NPC: {text}";
			}
			catch(Exception) {
				Debug.Log("Local or something - team doesn't have accounts");
			}
		}

		// On the ISpyGame platform, unforced sizing cuts the text at the first TagShare, so Hi
		// TagShare x becomes Hi followed by a space; other platforms leave the text as it is.
		string clearText = (Platform.ISpyGame.IsCurrentPlatform()) ? "TagShare" : "";
		if(!string.IsNullOrEmpty(clearText) && text.Contains(clearText) && !forceUpdate) {
			text = text.Substring(0, text.IndexOf(clearText));
		}

		if(messageTextNormal.gameObject.activeSelf) {
			messageTextOverflowed.text = text;
			// Adds words until the measured width reaches the limit. When everything fits, newText
			// is the text with one leading space, so its length is one more than the text's.
			// Otherwise the overflow layout is used.
			string[] words = text.Split(' ');
			string newText = "";
			foreach(var word in words) {
				messageTextNormal.text = $"{newText} {word}";
				messageTextNormal.ForceMeshUpdate();
				if(messageTextNormal.textBounds.size.x >= width) {
					newText = newText.Replace(" ", "");
					break;
				}
				else {
					newText = $"{newText} {word}";
				}
			}
			// The fit test runs only while the normal text object is active; once the overflow
			// object takes over, later calls go to the outer else below.
			if(text.Length == newText.Length - 1) {
				messageTextOverflowed.gameObject.SetActive(false);
				messageTextNormal.gameObject.SetActive(true);
				messageTextNormal.text = text;

				if(!string.IsNullOrEmpty(clearText) && message.Contains(clearText)) {
					Debug.LogWarning($"{message}");
				}
			}
			else {
				textOverflowRect.anchoredPosition = new Vector2(textOverflowRect.anchoredPosition.x, -2 * bulletWidth);
				messageTextOverflowed.gameObject.SetActive(true);
				messageTextNormal.gameObject.SetActive(false);

				// Overflowing text gets one line break, at index 62 for system messages or 43
				// otherwise, and only when it is longer than that.
				int charLimit = (isSystem) ? 62 : 43;
				if(text.Length > charLimit) {
					text = text.Insert(charLimit, "\n");
				}
			}
		}
		else {
			textOverflowRect.anchoredPosition = new Vector2(textOverflowRect.anchoredPosition.x, -2 * bulletWidth);
		}
		messageTextOverflowed.text = text;
		messageTextNormal.text = text;

		messageTextOverflowed.ForceMeshUpdate();
		messageTextNormal.ForceMeshUpdate();

		// Apply settings to container and layouts
		float textWidth = 0;
		// Non-system text is clamped to the width left beside the bullet, and widened to fit the
		// owner text when the prefix was added.
		if(!isSystem) {
			Vector2 prefferedSize = LayoutUtility.GetPreferredSize(messageTextNormal.rectTransform, 0);
			textWidth = Mathf.Clamp(prefferedSize.x, 0, width - bulletWidth - bulletPadding);
			if(appendOwnerText) {
				textWidth = Mathf.Max(textWidth, LayoutUtility.GetPreferredSize(ownerText.rectTransform, 0).x);
			}
			messageTextNormal.rectTransform.sizeDelta = new Vector2(textWidth, messageTextNormal.rectTransform.sizeDelta.y);
			messageTextNormal.ForceMeshUpdate();
		}
		else {
			textWidth = LayoutUtility.GetPreferredSize(messageTextNormal.rectTransform, 0).x;
		}

		// Centres the bullet and text. With a 1080 pixel screen, bullet 110, padding 20 and text
		// 500, the total is 630 and each side gets (1080 - 630) / 2 = 225. Top and bottom padding
		// are 0, so the height is just the text's preferred height.
		float totalWidth = bulletWidth + bulletPadding + textWidth;
		containerLayout.padding = new RectOffset((int)((Screen.width - totalWidth) / 2f), (int)((Screen.width - totalWidth) / 2f), 0, 0);
		float newHeight = LayoutUtility.GetPreferredSize(messageTextNormal.rectTransform, 1).y + containerLayout.padding.vertical;
		containerTransform.sizeDelta = new Vector2(containerTransform.sizeDelta.x, newHeight);

		// Rebuilt from inner to outer so the container sees the updated text sizes.
		LayoutRebuilder.ForceRebuildLayoutImmediate(ownerText?.rectTransform);
		LayoutRebuilder.ForceRebuildLayoutImmediate(messageTextNormal.rectTransform);
		LayoutRebuilder.ForceRebuildLayoutImmediate(containerTransform);
	}

	/// <summary>
	/// Marks the row as a local system message with background colour 30; the unforced CheckSizing
	/// call then returns at once because isSystem is set.
	/// </summary>
	public bool Initialize() {
		this.isLocal = true;
		this.isSystem = true;

		SetColor(30);
		CheckSizing();

		return true;
	}

	public bool InitializeNPCMessage(NPC npc) {
		PlayableEntityInfo playerInfoData = new();

		this.isLocal = false;
		this.isSystem = false;

		this.sender = (string)npc.Owner;
		// A missing last message becomes an empty string.
		this.message = (string)npc.Messaging.LastMessage?.Message ?? "";
		
		List<Objects.UnlockableInfo> unlockables = UnlockableHelper.GetOrderedUnlockablesInUse(npc.UnlockableAppearance);
		
		foreach(Objects.UnlockableInfo unlockable in unlockables) {
			playerInfoData.UnlockablesInfo.Add(unlockable);
		}

		playerInfoData.HasNPC = true;
		playerInfoData.NPCData = npc;

		// Assigned before SetColor(-1), which reads the NPC appearance colours through playerInfo.
		playerInfo = playerInfoData;

		SetColor(-1);
		CheckSizing(true);

		return true;
	}

	/// <summary>
	/// Appends on a new line and forces a resize. Throws if message is null.
	/// </summary>
	public void AppendMessage(string append) {
		// An empty message takes the appended text as it is, so no leading line break is added.
		if(message.Length == 0){
			message = append;
		}else{
			message += $"\n{append}";
		}
		CheckSizing(true);
	}

	private void SetColor(int colorIndex) {
		if(colorIndex == -1) {
			background.color = backgroundColors[0];
			// The npc_gradient material is found by property name through reflection and copied,
			// so the colour changes below stay on this row's material instead of the shared one.
			background.material = UnlockableHelper.Instance.unlockableMaterials.GetType().GetProperty("npc_gradient")?.GetValue(UnlockableHelper.Instance.unlockableMaterials) is Material npcGradient ? new Material(npcGradient) : null;
			background.material.SetColor("_UpDownUpColor", playerInfo.NPCData.Appearance.Colors.StartColor.HexCodeToColor());
			background.material.SetColor("_UpDownDownColor", playerInfo.NPCData.Appearance.Colors.EndColor.HexCodeToColor());
			background.material.SetColor("_UpDownOutline", playerInfo.NPCData.Appearance.Colors.OutlineColor.HexCodeToColor());
			background.material.SetColor("_UpDownSecondaryUpColor", playerInfo.NPCData.Appearance.Colors.GlowColor.HexCodeToColor());
			background.material.SetColor("_UpDownSecondaryDownColor", playerInfo.NPCData.Appearance.Colors.OutlineColor.HexCodeToColor());
			// Replaces the backgroundColors[0] colour set above with the appearance end colour.
			background.color = playerInfo.NPCData.Appearance.Colors.EndColor.HexCodeToColor();
			// The icon and unlockable images are tinted but hidden; SwitchUnlockableSprite shows
			// each one again when it sets a sprite.
			icon.gameObject.SetActive(false);
			clothes.color = playerInfo.NPCData.Appearance.Colors.OutlineColor.HexCodeToColor();
			clothes.gameObject.SetActive(false);
			eyes.color = playerInfo.NPCData.Appearance.Colors.GlowColor.HexCodeToColor();
			eyes.gameObject.SetActive(false);
			hat.color = playerInfo.NPCData.Appearance.Colors.StartColor.HexCodeToColor();
			hat.gameObject.SetActive(false);
			background.GetComponent<ProceduralImage>().material = background.material;
			icon.GetComponent<ProceduralImage>().material = icon.material;
			clothes.GetComponent<ProceduralImage>().material = clothes.material;
			eyes.GetComponent<ProceduralImage>().material = eyes.material;
			hat.GetComponent<ProceduralImage>().material = hat.material;
		}
		else {
			background.color = backgroundColors[colorIndex];
		}
	}

	public void CheckClothesSprite(string overrideClothesId) {
		// A null override id uses the player's own clothes; otherwise First throws when no
		// unlockable has that uuid. Eyes and hats follow the same rule.
		SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Clothes, (overrideClothesId == default) ? playerInfo.Clothes : playerInfo.UnlockablesInfo.First(unlockableInfo => unlockableInfo.Uuid == overrideClothesId));
	}

	public void CheckEyesSprite(string overrideEyesId) {
		SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Eyes, (overrideEyesId == default) ? playerInfo.Eyes : playerInfo.UnlockablesInfo.First(unlockableInfo => unlockableInfo.Uuid == overrideEyesId));
	}

	public void CheckHatSprite(string overrideHatId) {
		SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType.Hats, (overrideHatId == default) ? playerInfo.Hat : playerInfo.UnlockablesInfo.First(unlockableInfo => unlockableInfo.Uuid == overrideHatId));
	}

	private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, Objects.UnlockableInfo unlockable) {
		// A null unlockable leaves the image unchanged.
		if(unlockable == null) return;

		Image imageToSet = type switch {
			BaseUnlockablePrefabHandler.UnlockableType.Clothes => clothes,
			BaseUnlockablePrefabHandler.UnlockableType.Eyes => eyes,
			BaseUnlockablePrefabHandler.UnlockableType.Hats => hat,
			_ => null
		};
		// The sprite is looked up by unlockable type, appearance gradient type and unlockable
		// preset, casting the enums by value.
		Sprite spriteToGet = UnlockableHelper.Instance.unlockableSpriteDictionary[(SpriteUnlockableType)type][(GradientType)playerInfo.NPCData.Appearance.Colors.Type][unlockable.Preset];

		if(imageToSet) {
			imageToSet.gameObject.SetActive(true);
			imageToSet.sprite = spriteToGet;
			// As in SetColor, the material comes from a property named after the lower-cased
			// unlockable type and is copied for each image.
			imageToSet.material = UnlockableHelper.Instance.unlockableMaterials.GetType().GetProperty(unlockable.Type.ToLower())?.GetValue(UnlockableHelper.Instance.unlockableMaterials) is Material unlockableSource ? new Material(unlockableSource) : null;
		}
		

		// The gradient colours go on the ProceduralImage's material, and SetMaterialDirty below
		// then flags it for a redraw.
		Material unlockableMaterial = imageToSet?.GetComponent<ProceduralImage>()?.material;
		if(unlockableMaterial) {
			unlockableMaterial.SetColor("_OuterColor", playerInfo.NPCData.Appearance.Colors.GradientInnerStart.HexCodeToColor());
			unlockableMaterial.SetColor("_OuterGradientColor", playerInfo.NPCData.Appearance.Colors.GradientInnerEnd.HexCodeToColor());

			unlockableMaterial.SetColor("_InnerColor", playerInfo.NPCData.Appearance.Colors.GradientOuterStart.HexCodeToColor());
			unlockableMaterial.SetColor("_InnerGradientColor", playerInfo.NPCData.Appearance.Colors.GradientOuterEnd.HexCodeToColor());

			unlockableMaterial.SetColor("_InnerColor2", playerInfo.NPCData.Appearance.Colors.SecondaryGradientOuterStart.HexCodeToColor());
			unlockableMaterial.SetColor("_InnerGradientColor2", playerInfo.NPCData.Appearance.Colors.SecondaryGradientOuterEnd.HexCodeToColor());
		}

		imageToSet?.GetComponent<ProceduralImage>().SetMaterialDirty();
	}
}
