/*
 * Drives the claw-machine prize panel by wiring the tab toggles, page arrows and close action once
 * in Initialize, then showing pages and tabs on open and clearing the prize lists in Uninitialize.
 * Info pages are filtered into availablePages, and an event-only page is kept only when the claw
 * machine lookup reports allUnlocked. currentPage indexes that filtered list and moves by arrow
 * clicks or Tab/Shift+Tab. Selecting an unlockable fills the title and description and shows
 * either a goose preview or a tier badge, clearing the preview goose's other cosmetic slots.
 * Gamepad navigation is assigned two frames after a tab turns on and removed when every tab turns
 * off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects;
using Handlers.CommonHandlers.UIHandlers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class ClawMachinePrizePanel : MonoBehaviour
{
	[Header("Handlers")]
	[SerializeField]
	private ClawMachinePanelHandler panelHandler;

	[Header("Tabs")]
	[SerializeField]
	private ModularUIButtonHandler[] modularUIButtons;
	[SerializeField]
	private Toggle[] modularUIToggles;
	[SerializeField]
	private int currentTab;

	[Header("Info Panel")]
	[SerializeField]
	private ClawMachineInfoPage[] pages;
	[SerializeField]
	private MainUIButtonHandler leftArrow;
	[SerializeField]
	private MainUIButtonHandler rightArrow;

	/// <summary>
	/// Rebuilt by InitAvailablePages on each open; currentPage is an index into this list, not into
	/// pages.
	/// </summary>
	private List<ClawMachineInfoPage> availablePages = new List<ClawMachineInfoPage>();
	private int currentPage;

	[Header("Prize Panel")]
	[SerializeField]
	private TMP_Text machineName;
	[SerializeField]
	private GameObject gooseObj;
	[SerializeField]
	private TMP_Text titleText;
	[SerializeField]
	private TMP_Text descriptionText;
	[SerializeField]
	private Image tierImage;
	[SerializeField]
	private TMP_Text tierText;
	[SerializeField]
	private GooseCosmeticUIHandler[] gooseUIs;
	[SerializeField]
	private GameObject[] gooseHolders;

	[SerializeField]
	private ClawMachinePrizeUI prizeUIPrefab;
	[SerializeField]
	private ScrollRect prizeScroll;
	[SerializeField]
	private RectTransform tieredContainer;
	[SerializeField]
	private RectTransform unlockableContainer;
	[SerializeField]
	private GameObject lineBreak;

	private List<ClawMachinePrizeUI> tieredPrizes = new List<ClawMachinePrizeUI>();
	private List<ClawMachinePrizeUI> unlockablePrizes = new List<ClawMachinePrizeUI>();

	[Header("Gamepad")]
	[SerializeField]
	private GamepadNavHelper gamepadNavHelper;

	private Dictionary<EUnlockableTier, Dictionary<string, UnlockableInfo>> tieredUnlockables = new Dictionary<EUnlockableTier, Dictionary<string, UnlockableInfo>>();
	private EUnlockableTier[] invalidTiers;

	public static bool IGNORE_IN_CLAW_MACHINE_CHECK;
	private Coroutine openPanelCoroutine;

	[System.Serializable]
	public struct ClawMachineInfoPage
	{
		public GameObject page;
		public bool eventOnly;
	}

	/// <summary>
	/// The arrow listeners are reset before being added, so repeat calls keep one each, but the
	/// close and toggle listeners are only ever added.
	/// </summary>
	public void Initialize()
	{
		if (!panelHandler)
		{
			panelHandler = GetComponent<ClawMachinePanelHandler>();
		}
		panelHandler.AddCloseListener
		(
			delegate
			{
				ClosePanel();
			}
		);
		for(int i = 0; i < modularUIToggles.Length; i++)
		{
			// Copied per iteration so each closure keeps its own tab index rather than the shared
			// loop variable's final value.
			int index = i;
			modularUIToggles[i].onValueChanged.AddListener
			(
				delegate (bool value)
				{
					SelectTab(index, value);
				}
			);
		}
		leftArrow.ResetOnClickedListeners();
		leftArrow.AddOnClickedListener
		(
			delegate
			{
				SwitchPage(false);
			}
		);
		rightArrow.ResetOnClickedListeners();
		rightArrow.AddOnClickedListener
		(
			delegate
			{
				SwitchPage(true);
			}
		);
	}
	public void Uninitialize()
	{
		// Turning off the tabs also starts the coroutine that removes gamepad navigation.
		TurnOffAllTabs();
		prizeScroll.horizontalNormalizedPosition = 0f;
		prizeScroll.verticalNormalizedPosition = 0f;
		// Children are hidden first because Destroy in EmptyParent only takes effect at the end of
		// the frame, so they would otherwise still show for that frame.
		for(int i = tieredContainer.childCount - 1; i >= 0; i--)
		{
			tieredContainer.GetChild(i).gameObject.SetActive(false);
		}
		for(int j = unlockableContainer.childCount - 1; j >= 0; j--)
		{
			unlockableContainer.GetChild(j).gameObject.SetActive(false);
		}
		EmptyParent(tieredContainer);
		EmptyParent(unlockableContainer);
		panelHandler.RemoveCloseListeners();
	}

	/// <summary>
	/// Pages left out are deactivated here, while admitted pages keep their state until OpenPanel
	/// activates only the first one.
	/// </summary>
	private void InitAvailablePages(string machineId = "")
	{
		availablePages.Clear();
		for (int i = 0; i < pages.Length; i++)
		{
			if (!pages[i].eventOnly || (TheBigDuck.instance.GetClawMachineByid(machineId, "") != null && TheBigDuck.instance.GetClawMachineByid(machineId, "").allUnlocked))
			{
				availablePages.Add(pages[i]);
				continue;
			}
			pages[i].page.gameObject.SetActive(false);
		}
	}

	private void LateUpdate()
	{
		// Tab steps right and Shift+Tab steps left, only while the panel is open with more than
		// one page.
		if (Keyboard.current != null && Keyboard.current.tabKey.wasPressedThisFrame && panelHandler.IsPanelOpen() && availablePages.Count > 1)
		{
			SwitchPage(!Keyboard.current.shiftKey.isPressed);
		}
	}

	private void OnDestroy()
	{
		foreach (ClawMachinePrizeUI tieredPrize in tieredPrizes)
		{
			tieredPrize.UnInitialize();
		}
	}

	public void OpenPanel()
	{
		// Called without a machine id, so event pages are admitted only if the empty-id lookup
		// passes. Page zero is shown and the arrows are set here; with one page the right arrow is
		// hidden.
		InitAvailablePages();
		currentPage = 0;
		for (int i = 0; i < availablePages.Count; i++)
		{
			availablePages[i].page.gameObject.SetActive(i == 0);
		}
		leftArrow.SetInteractable(false);
		rightArrow.SetInteractable(availablePages.Count > 1);
		rightArrow.gameObject.SetActive(availablePages.Count > 1);
		TheBigDuck.instance.controller.ShowAvailableBubbles();
		panelHandler.OpenPanel();
		TurnOnTab(0);
	}

	private void OrderPrizes(ref List<ClawMachinePrizeUI> prizes, Transform container)
	{
		// Cosmetics come first by tier and then by highest equippedPercentage, then other prizes
		// by tier and text, then coins by tier; for example, two tier-0 cosmetics at 30 and 10
		// sort as 30 then 10.
		var cosmeticPrize = prizes.Where(x => x.prizeType == EClawMachinePrizeType.COSMETIC).OrderBy(x => x.prizeTier).ThenByDescending(x => x.equippedPercentage).ToList();
		var coinsPrize = prizes.Where(x => x.prizeType == EClawMachinePrizeType.COINS).OrderBy(x => x.prizeTier).ToList();
		var otherPrize = prizes.Where(x => x.prizeType != EClawMachinePrizeType.COINS && x.prizeType != EClawMachinePrizeType.COSMETIC).OrderBy(x => x.prizeTier).ThenBy(x => x.prizeText).ToList();
		prizes.Clear();
		prizes.AddRange(cosmeticPrize);
		prizes.AddRange(otherPrize);
		prizes.AddRange(coinsPrize);
		// Calling SetAsLastSibling in list order makes the transform hierarchy match the sorted
		// list.
		for(int i = 0; i < prizes.Count; i++)
		{
			prizes[i].transform.SetAsLastSibling();
		}
	}

	private IEnumerator FixScrollView()
	{
		// Waits for the end of the frame so the layout has been rebuilt, then nudges the position
		// to force a refresh and pins it to 1, the top of the content.
		yield return new WaitForEndOfFrame();
		prizeScroll.verticalNormalizedPosition += 0.01f;
		prizeScroll.verticalNormalizedPosition -= 0.01f;
		prizeScroll.verticalNormalizedPosition = 1f;
	}

	public void ClosePanel()
	{
		// The player may be absent, so controls are re-enabled only when one exists.
		if (TheBigDuck.instance.controller.player != null)
		{
			TheBigDuck.instance.controller.player.EnableControls();
		}
		TheBigDuck.instance.controller.HideAvailableBubbles();
		panelHandler.ClosePanel();
	}

	public bool IsPanelOpen()
	{
		return panelHandler.IsPanelOpen();
	}

	private void SelectTab(int index, bool value)
	{
		// Toggles fire on both switch-on and switch-off, and only switch-on changes the tab; tab 0
		// leaves the right arrow as it is, tab 1 shows it when there are several pages, and any
		// other tab hides it.
		if (!value)
		{
			return;
		}
		currentTab = index;
		switch (index)
		{
			case 1:
				rightArrow.gameObject.SetActive(availablePages.Count > 1);
				break;
			default:
				rightArrow.gameObject.SetActive(false);
				break;
			case 0:
				break;
		}
	}

	private void TurnOnTab(int index)
	{
		SelectTab(index, true);
		// Setting the toggle without notify avoids running SelectTab a second time through its
		// listener.
		modularUIToggles[index].SetIsOnWithoutNotify(true);
		StartCoroutine(SetupGamepadNav(true));
	}

	private void TurnOffAllTabs()
	{
		foreach (Toggle tab in modularUIToggles)
		{
			tab.SetIsOnWithoutNotify(false);
		}
		StartCoroutine(SetupGamepadNav(false));
	}

	private void SwitchPage(int index)
	{
		// Out-of-range indexes are ignored, so with 3 pages, pressing right on page 2 asks for
		// index 3 and nothing changes. Event-only pages are checked again against the machine id
		// from the interaction target's MultipleBubblesTrigger, falling back to the gacha id.
		if (index >= 0 && index < availablePages.Count && (!availablePages[index].eventOnly || (TheBigDuck.instance.GetClawMachineByid(((TheBigDuck.instance.controller.playerInteraction.target != null && TheBigDuck.instance.controller.playerInteraction.target.GetComponent<MultipleBubblesTrigger>()) ? TheBigDuck.instance.controller.playerInteraction.target.GetComponent<MultipleBubblesTrigger>().EventId : TheBigDuck.instance.gacha.gachaId), "") != null && TheBigDuck.instance.GetClawMachineByid(((TheBigDuck.instance.controller.playerInteraction.target != null && TheBigDuck.instance.controller.playerInteraction.target.GetComponent<MultipleBubblesTrigger>()) ? TheBigDuck.instance.controller.playerInteraction.target.GetComponent<MultipleBubblesTrigger>().EventId : TheBigDuck.instance.gacha.gachaId), "").allUnlocked)))
		{
			availablePages[currentPage].page.gameObject.SetActive(false);
			currentPage = index;
			availablePages[currentPage].page.gameObject.SetActive(true);
			// For example, on page 0 of 3 the left arrow is disabled and the right arrow enabled.
			rightArrow.SetInteractable(currentPage < availablePages.Count - 1, true);
			leftArrow.SetInteractable(currentPage > 0, true);
		}
	}

	public void SwitchPage(bool right)
	{
		SwitchPage(right ? (currentPage + 1) : (currentPage - 1));
	}

	private void SelectFirstUnlockable()
	{
		// Picks the first entry of the first tier, in dictionary enumeration order, that has
		// entries, is not listed in invalidTiers and passes CheckValidUnlockables; invalidTiers
		// must be assigned before this runs.
		foreach (var (eUnlockableTier, value) in tieredUnlockables)
		{
			if (value.Count > 0 && !invalidTiers.Contains(eUnlockableTier) && TheBigDuck.instance.controller.CheckValidUnlockables(value.Values.FirstOrDefault(), true))
			{
				SelectUnlockable(value.Values.FirstOrDefault());
				break;
			}
		}
	}

	public void SelectUnlockable(UnlockableInfo unlockable)
	{
		// A null unlockable leaves the current title, description and preview unchanged.
		if (unlockable == null)
		{
			return;
		}
		titleText.text = Utilities.Utilities.GetUnlockableLocalisedTitle(unlockable.uniqueId, unlockable.type);
		descriptionText.text = Utilities.Utilities.GetUnlockableLocalisedDescription(unlockable.uniqueId, unlockable.type);
		ResetGooseCosmetics(unlockable.type.ToString());
		// Goose unlockables show holder 0 with the goose skin, and every other type shows holder 1
		// with a rarity badge and colour indexed by tierEnum.
		if (unlockable.type.ToString().ToLower() == UnlockableInfo.GOOSE)
		{
			SetGooseActive(0);
			gooseUIs[0].InitializeGooseSkin(TheBigDuck.instance.FindGoose(unlockable.uniqueId), unlockable.variety);
		}
		else
		{
			SetGooseActive(1);
			tierImage.sprite = ClawMachinePrizeUI.RARITY_SPRITES[unlockable.tierEnum];
			tierImage.SetNativeSize();
			// The "reward" tier shows a fixed localisation key instead of looking up the tier's
			// loc text.
			tierText.text = (unlockable.tier == "reward") ? "RARITY_TEXT_VIVID_EVENT" : Utilities.Utilities.GetUnlockableInfo(unlockable.tier, UnlockableInfo.TIERED_INHERIT).loc;
			titleText.color = ClawMachinePrizeUI.RARITY_TITLE_COLORS[unlockable.tierEnum];
		}
	}

	private void SetGooseActive(int index)
	{
		// Exactly one holder stays active, and an index outside the array hides them all.
		for (int i = 0; i < gooseHolders.Length; i++)
		{
			gooseHolders[i].SetActive(i == index);
		}
	}

	private void ResetGooseCosmetics(string currentType)
	{
		foreach (string unlockableType in UnlockableInfo.UNLOCKABLE_TYPES)
		{
			// The slot matching the current type is skipped, and the whole reset is skipped when
			// the type, lowercased, equals TIERED_INHERIT.
			if (!(unlockableType == currentType) && !(currentType.ToLower() == UnlockableInfo.TIERED_INHERIT))
			{
				switch (unlockableType)
				{
					case UnlockableInfo.HAT:
						ChangeCosmetics(unlockableType, UnlockableInfo.NONE, 0);
						break;
					case UnlockableInfo.SKIN:
						// The skin slot is set to the current type's lowercased name, unlike the
						// other slots, which are set to NONE.
						ChangeCosmetics(unlockableType, currentType.ToLower(), 0);
						break;
					case UnlockableInfo.BILL:
						ChangeCosmetics(unlockableType, UnlockableInfo.NONE, 0);
						break;
					case UnlockableInfo.NECK_ACCESSORY:
						ChangeCosmetics(unlockableType, UnlockableInfo.NONE, 0);
						break;
					case UnlockableInfo.BACK_ACCESSORY:
						ChangeCosmetics(unlockableType, UnlockableInfo.NONE, 0);
						break;
					default:
						// Any type string not handled by a case throws, so every entry in
						// UNLOCKABLE_TYPES needs a case here.
						throw new ArgumentOutOfRangeException();
					case UnlockableInfo.BANNER:
						break;
				}
			}
		}
	}

	private void ChangeCosmetics(string unlockableType, string unlockableId, params int[] exclusiveIndexes)
	{
		// Writes the id into the preview goose's GooseController, then hides every goose UI and
		// re-shows only the listed indexes with the new cosmetic.
		gooseObj.GetComponent<GooseController>().currentUnlockables[unlockableType] = unlockableId;
		foreach (GooseCosmeticUIHandler gooseCosmeticUIHandler in gooseUIs)
		{
			gooseCosmeticUIHandler.gameObject.SetActive(false);
		}
		for (int j = 0; j < exclusiveIndexes.Length; j++)
		{
			gooseUIs[exclusiveIndexes[j]].gameObject.SetActive(true);
			gooseUIs[exclusiveIndexes[j]].ChangeCosmeticType(unlockableType, unlockableId);
		}
	}

	private void EmptyParent(Transform container)
	{
		// Iterates from the last child so removing children does not shift the indexes still to be
		// visited.
		for(int i = container.childCount-1; i >= 0; i--)
		{
			Destroy(container.GetChild(i).gameObject);
		}
	}

	private IEnumerator SetupGamepadNav(bool setup)
	{
		// Without a gamepad, navigation is removed even when setup is requested.
		if (Gamepad.current != null && setup)
		{
			// Two frames are awaited so the prize content is built before its first child is used
			// as the navigation target; the content must have at least one child.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			gamepadNavHelper.AssignNavigation(null, modularUIToggles[currentTab].gameObject, prizeScroll.content.GetChild(0).gameObject);
		}
		else
		{
			gamepadNavHelper.RemoveSelectable();
		}
	}

	private void LogIncrease(bool increase)
	{
		if (increase)
		{
			Debug.Log("bladsjasjaljda aklkl");
		}
	}
}
