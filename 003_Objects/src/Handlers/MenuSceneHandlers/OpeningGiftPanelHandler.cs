using System.Collections.Generic;
using Objects;
using UnityEngine;
using UnityEngine.UI;
namespace Handlers.MenuSceneHandlers;

public class OpeningGiftPanelHandler : MonoBehaviour
{
	/// <summary>
	/// Never assigned here, so it stays null until something else fills it.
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
	/// Has an empty body, so calling it leaves the gift list and chooser unchanged.
	/// </summary>
	public void InitializeAvailableGifts()
	{
	}
}
