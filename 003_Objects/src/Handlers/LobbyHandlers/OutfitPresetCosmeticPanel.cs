/*
 * Runs a lobby panel for editing an outfit preset. It keeps a JSON copy of the preset and dresses
 * a preview character with each class's cosmetics, padded to at least four slots per class. It
 * shows the matching items in a grid of 20 per page. Tabs decide which items
 * GetAvailableItemsInTab returns. SetupItemsInGrid rebuilds the grid in a coroutine whose handle
 * also serves as a busy flag that paging, swiping and gamepad wiring wait on. Swipes, the left
 * stick and the right stick button change pages and tabs. Saving raises OnConfirmChanges with the
 * edited copy and slides the panel out, while reverting resets the character and panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Handlers.CommonHandlers.UIHandlers;
using Managers;
using Objects;
using System.Linq;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;
using TMPro;

namespace Handlers.LobbyHandlers
{
	public class OutfitPresetCosmeticPanel : MonoBehaviour
	{
		[Header("Handlers")]
		public YesNoPromptHandler yesNoPromptHandler;

		[Header("Panel")]
		public RectTransform rectTransform;
		public GameObject presetUnlockablePrefab;
		public GameObject cosmeticTabContainer;
		public ToggleGroup cosmeticTabToggleGroup;
		public GameObject[] unlockableScrollViews;
		
		[Separator("Paging System", true), SerializeField]
		private TMP_Text pageText;
		[SerializeField]
		private Button upButton;
		[SerializeField]
		private Button downButton;
		[SerializeField]
		private RectTransform swipeDetection;
		private bool isSwiping;
		/// <summary>
		/// Set after one page change so a single drag turns at most one page; cleared again on
		/// pointer down and pointer exit.
		/// </summary>
		private bool hasSwiped;
		/// <summary>
		/// Updated only on pointer down, so the drag delta is measured from where the press began,
		/// not from the previous frame.
		/// </summary>
		private Vector3 lastInputPos;
		private bool inSwipeCooldown;
		/// <summary>
		/// Seconds left before another swipe may change the page. Update counts it down with
		/// unscaled time, so a paused time scale doesn't freeze it.
		/// </summary>
		private float swipeCooldown;
		private const float MAX_SWIPE_COOLDOWN = 0.25f;
		/// <summary>
		/// Compared with the rounded sum of the drag's x and y deltas. A drag of 60 right and 30 up
		/// sums to 90 and pages forward, while 60 right and 30 down sums to 30 and does not.
		/// </summary>
		private const int SWIPE_THRESHOLD = 85;

		[Header("Button")]
		public Button backButton;
		public Button saveButton;

		[Header("ModularUIButtonHandler")]
		public ModularUIButtonHandler saveButtonHandler;

		[Header("Gamepad")]
		public GamepadNavHelper navHelper;
		private InputAction rJoystickAction;
		private bool releasedAfterSelecting = true;
		private bool movedGrid;

		private List<OutfitPresetCosmeticTab> cosmeticTabs;
		/// <summary>
		/// Maps each scroll view's GameObject name to the view. InstantiateUnlockable looks up
		/// parents here by class name, so view names must match class names.
		/// </summary>
		private Dictionary<string, GameObject> unlockableScrollViewDict;

		private OutfitPreset originalOutfitPreset;
		/// <summary>
		/// Working copy built by a JSON round trip in LoadPreset; edits land here while
		/// originalOutfitPreset stays as it was loaded.
		/// </summary>
		private OutfitPreset currentOutfitPreset;
		/// <summary>
		/// Tab whose sibling index IncreaseTab steps from, and the control that gamepad navigation
		/// returns to from the first slot.
		/// </summary>
		private Toggle lastTabToggle;
		/// <summary>
		/// Tab name that paging and re-sorting pass to SetupItemsInGrid, so a page change stays on
		/// the current tab.
		/// </summary>
		private string lastSelectedTab;

		/// <summary>
		/// Holds every instantiated slot object in creation order. The gamepad wiring indexes it by
		/// position, so this order is the navigation order.
		/// </summary>
		private List<GameObject> addUnlockableButtons;
		/// <summary>
		/// Keyed as a name, an underscore and an index counting up from -1. SortUnlockables reads
		/// these keys and throws if one is absent.
		/// </summary>
		private Dictionary<string, OutfitUnlockableGridItem> customizeUnlockables;
		/// <summary>
		/// Items of the current tab as last gathered. Its count drives paging, with 20 items per
		/// page and pages numbered 0 through Count / 20.
		/// </summary>
		private List<OutfitUnlockableGridItem> itemsInSubTab;
		private Dictionary<int, List<string>> itemsGridPaging;
		/// <summary>
		/// Grid items keyed by their GameObject name. GetAvailableItemsInTab filters these values,
		/// and ClearItemsInGrid hides or destroys them.
		/// </summary>
		private Dictionary<string, OutfitUnlockableGridItem> itemGrid;
		/// <summary>
		/// Zero-based page index. SwitchToNextPageInGrid clamps it to 0..Count / 20, while a
		/// rebuild with the default page argument sets it to -1.
		/// </summary>
		private int currentPage;

		private bool inPanel;
		private Coroutine lerpPanelInCoroutine;
		/// <summary>
		/// Non-null while a grid rebuild runs. Paging, the left stick and the navigation coroutine
		/// treat that as busy and either return or wait.
		/// </summary>
		private Coroutine setupItemsGridCoroutine = null;
		private Coroutine setupGamepadNav;
		public event EventHandler<OutfitPreset> OnConfirmChanges;
		/// <summary>
		/// Raised with the unlockable's asset id and class name when either of a slot's two buttons
		/// is clicked.
		/// </summary>
		public event Action<string, string> OnUnlockableSelected;
		public event Action<string> OnAddUnlockableClicked;
		private event Action OnPresetEdited;

		private void Awake()
		{
			// Awake runs before OnEnable, so the collections and the joystick action already exist
			// when OnEnable subscribes.
			this.Initialize();
		}

		private void OnEnable()
		{
			// Awake's Initialize has already subscribed RStickPressed, so removing it before
			// adding leaves exactly one subscription each time the panel is enabled.
			this.rJoystickAction.started -= this.RStickPressed;
			this.rJoystickAction.started += this.RStickPressed;
			this.rJoystickAction.canceled -= this.RStickPressed;
			this.rJoystickAction.canceled += this.RStickPressed;
			this.rJoystickAction.Enable();

			// These lambdas are added on every enable. OnDisable sets all four delegates to null,
			// so re-enabling doesn't stack copies.
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerDownEvent += (pos) =>
			{
				this.isSwiping = true;
				this.lastInputPos = pos;
				this.hasSwiped = false;
			};

			// A grid of 20 items or fewer has nothing to page, so releasing the pointer forwards
			// its position to the character's RotateModelHandler.
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerUpEvent += (pos) =>
			{
				if (this.itemsInSubTab.Count <= 20)
				{
					OutfitPresetCharacter character = GetComponentInChildren<OutfitPresetCharacter>();
					RotateModelHandler rotateModel = character.GetComponent<RotateModelHandler>();
					rotateModel.OnDrag(pos);
				}
			};

			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerExitEvent += (pos) =>
			{
				this.isSwiping = false;
				this.hasSwiped = false;
			};

			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerDragEvent += (pos) =>
			{
				// The delta is taken from the press point. With more than 20 items the drag pages
				// the grid; otherwise it rotates the character model.
				Vector3 swipeDelta = pos - this.lastInputPos;
				int swipeDistance = Mathf.RoundToInt(swipeDelta.x + swipeDelta.y);
				if (!hasSwiped)
				{
					// Only grids of more than 20 items page. In the forward test,
					// Enumerable.Range(0, n).ToList().Count equals n, so the last page is Count /
					// 20; with 45 items that is page 2, and a summed drag of +85 or more moves
					// forward until then.
					if (this.itemsInSubTab.Count > 20)
					{
						// A summed drag of -85 or less goes back one page, unless the grid is
						// already on page 0 or still cooling down. ResetSwipeCooldown then blocks
						// further swipes for 0.25 seconds.
						if (this.currentPage > 0 && !this.inSwipeCooldown && swipeDistance <= -SWIPE_THRESHOLD)
						{
							this.SwitchToNextPageInGrid(false);
							this.hasSwiped = true;
							this.ResetSwipeCooldown();
						}
						else if (this.currentPage < Enumerable.Range(0, this.itemsInSubTab.Count).ToList().Count / 20 && !this.inSwipeCooldown && swipeDistance >= SWIPE_THRESHOLD)
						{
							this.SwitchToNextPageInGrid(true);
							this.hasSwiped = true;
							this.ResetSwipeCooldown();
						}
					}
					else
					{
						OutfitPresetCharacter character = GetComponentInChildren<OutfitPresetCharacter>();
						RotateModelHandler rotateModel = character.GetComponent<RotateModelHandler>();
						rotateModel.OnDrag(pos);
					}
				}
            };
		}

		private void OnDisable()
		{
			// Assigning null drops every handler on these delegates, which pairs with the lambdas
			// that OnEnable adds again.
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerDownEvent = null;
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerUpEvent = null;
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerExitEvent = null;
			this.swipeDetection.GetComponent<OutfitPresetSwipeDetection>().OnPointerDragEvent = null;
			
			// The action is created only in Awake through Initialize. OnEnable subscribes and
			// enables it again when the panel is re-enabled.
			this.rJoystickAction.started -= this.RStickPressed;
			this.rJoystickAction.canceled -= this.RStickPressed;
			this.rJoystickAction.Disable();
		}

		private void Start()
		{
			// Turning on the first tab lets the toggle group and that tab's handlers choose the
			// initial tab. With no tabs, nothing is selected.
			if (this.cosmeticTabs.Count > 0)
			{
				this.cosmeticTabs[0].tabToggle.isOn = true;
			}
		}

		private void Update()
		{
			// Counts the 0.25-second swipe cooldown down with unscaled time. Once it reaches zero,
			// the flag clears and swipes may page again.
			if (this.inSwipeCooldown)
			{
				this.swipeCooldown -= Time.unscaledDeltaTime;
				this.inSwipeCooldown = (this.swipeCooldown > 0f);
			}

			// Rewrites the arrow buttons and page label every frame from the item count,
			// overriding whatever SetPageInfo set after the last rebuild.
			if (this.itemsInSubTab.Count == 0)
			{
				this.upButton.interactable = false;
				this.downButton.interactable = false;
				this.pageText.text = "No Items";
			}
			else if (this.itemsInSubTab.Count <= 20 && this.itemsInSubTab.Count != 0)
			{
				// Exactly 20 items land in this branch rather than the paged one below, so they
				// show as a single grid with both arrows off.
				this.upButton.interactable = false;
				this.downButton.interactable = false;
				this.pageText.text = "";
			}
			else if (this.itemsInSubTab.Count >= 20)
			{
				// With 45 items the last page is 2: page 0 enables only down, page 1 enables both,
				// and page 2 enables only up.
				if (this.currentPage <= 0)
				{
					this.upButton.interactable = false;
					this.downButton.interactable = true;
				}
				else if (this.currentPage > 0 && this.currentPage < Enumerable.Range(0, this.itemsInSubTab.Count).ToList().Count / 20)
				{
					this.upButton.interactable = true;
					this.downButton.interactable = true;
				}
				else if (this.currentPage >= Enumerable.Range(0, this.itemsInSubTab.Count).ToList().Count / 20)
				{
					this.upButton.interactable = true;
					this.downButton.interactable = false;
				}
			}
			
			// Stick up calls SwitchToNextPageInGrid(true), which moves to the next page number. A
			// rebuild must finish before another call does anything, so holding the stick steps
			// one page per completed rebuild rather than one per frame.
			if (this.addUnlockableButtons.Count >= 0 && Gamepad.current != null)
			{
				if (Gamepad.current.leftStick.up.isPressed && (this.itemsInSubTab.Count >= 20 && this.setupItemsGridCoroutine == null))
				{
					this.SwitchToNextPageInGrid(true);
				}
				else if (Gamepad.current.leftStick.down.isPressed && (this.itemsInSubTab.Count >= 20 && this.setupItemsGridCoroutine == null))
				{
					this.SwitchToNextPageInGrid(false);
				}
			}
		}

		public void Initialize()
		{
			// The handler is attached to a static event. Any OutfitPresetUnlockable that is
			// targeted therefore rebuilds this panel's grid with all items.
			OutfitPresetUnlockable.OnUnlockableTargeted += (unlockableInfo) =>
			{
				this.SetupItemsInGrid("DisplayAllItems");
			};

			// Tabs are gathered in hierarchy order, inactive ones included, and Start turns on
			// index 0 of this list.
			this.cosmeticTabs = new List<OutfitPresetCosmeticTab>(this.cosmeticTabContainer.GetComponentsInChildren<OutfitPresetCosmeticTab>(true));
			this.unlockableScrollViewDict = new Dictionary<string, GameObject>();
			this.addUnlockableButtons = new List<GameObject>();
			this.customizeUnlockables = new Dictionary<string, OutfitUnlockableGridItem>();
			this.itemGrid = new Dictionary<string, OutfitUnlockableGridItem>();
			this.itemsInSubTab = new List<OutfitUnlockableGridItem>();
			this.itemsGridPaging = new Dictionary<int, List<string>>();
			// Dictionary.Add throws on a duplicate key, so every scroll view needs a distinct
			// GameObject name.
			foreach (GameObject gameObject in this.unlockableScrollViews)
			{
				this.unlockableScrollViewDict.Add(gameObject.name, gameObject);
			}

			OutfitPresetCharacter character = GetComponentInChildren<OutfitPresetCharacter>();
			RotateModelHandler rotateModel = character.GetComponent<RotateModelHandler>();
			// Enabled up front because swipes and releases on small grids call OnDrag on this
			// handler.
			rotateModel.enabled = true;

			// The action fires started on press and canceled on release of the right stick button,
			// and RStickPressed tells the two apart.
			this.rJoystickAction = new InputAction(binding: "<Gamepad>/rightStickButton");
			this.rJoystickAction.started += this.RStickPressed;
			this.rJoystickAction.canceled += this.RStickPressed;
			this.rJoystickAction.Enable();
		}

		public void Uninitialize()
		{
			// Detaches this panel from every tab, so later tab selections don't rebuild its grid.
			foreach (OutfitPresetCosmeticTab cosmeticTab in this.cosmeticTabs)
			{
				cosmeticTab.OnTabSelected -= this.OnTabSelected;
			}

			// Removing the delegate's own invocation list from itself leaves null. That drops
			// every copy of OnPresetEditedHandler added by repeated LoadPreset calls.
			this.OnPresetEdited = (Action)Delegate.RemoveAll(this.OnPresetEdited, this.OnPresetEdited);
			this.ReloadUnlockables();
		}

		public void LoadPreset(OutfitPreset outfitPreset)
		{
			// The caller's instance is kept as the baseline for HasUnsavedChanges and is not
			// edited here.
			this.originalOutfitPreset = outfitPreset;
			// Serializing and deserializing with JsonUtility gives an independent copy of all
			// serialized fields, so changes to the copy don't reach the original.
			this.currentOutfitPreset = JsonUtility.FromJson<OutfitPreset>(JsonUtility.ToJson(this.originalOutfitPreset));
			// Each call adds one more subscription. Uninitialize removes all of them, while
			// RevertChanges removes one.
			this.OnPresetEdited += this.OnPresetEditedHandler;

			this.SetupUnlockables();
		}

		public bool HasUnsavedChanges()
		{
			// Compares the two JSON strings, so only fields that JsonUtility serializes count as
			// changes. Equal content in a different list order still counts as changed.
			return JsonUtility.ToJson(this.currentOutfitPreset) != JsonUtility.ToJson(this.originalOutfitPreset);
		}

		private void SetupUnlockables()
		{
			// Each class's list is copied so the padding below doesn't touch the preset's own
			// lists.
			List<Objects.UnlockableInfo> assaultUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.assault.unlockables);
			List<Objects.UnlockableInfo> sniperUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.sniper.unlockables);
			List<Objects.UnlockableInfo> combatUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.combat.unlockables);
			List<Objects.UnlockableInfo> medicUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.medic.unlockables);
			List<Objects.UnlockableInfo> engineerUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.engineer.unlockables);
			List<Objects.UnlockableInfo> stealthUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.stealth.unlockables);
			List<Objects.UnlockableInfo> scoutUnlockables = new List<Objects.UnlockableInfo>(this.currentOutfitPreset.scout.unlockables);

			// Pads a class to four slots with blank entries that carry the stored highest
			// prestige. A class with one unlockable gets three blanks; a class with four or more
			// gets none and is not trimmed.
			for (int i = this.currentOutfitPreset.assault.unlockables.Count; i < 4; i++)
			{
				assaultUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.sniper.unlockables.Count; i < 4; i++)
			{
				sniperUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.combat.unlockables.Count; i < 4; i++)
			{
				combatUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.medic.unlockables.Count; i < 4; i++)
			{
				medicUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.engineer.unlockables.Count; i < 4; i++)
			{
				engineerUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.stealth.unlockables.Count; i < 4; i++)
			{
				stealthUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			for (int i = this.currentOutfitPreset.scout.unlockables.Count; i < 4; i++)
			{
				scoutUnlockables.Add(new UnlockableInfo(ATHelper.GetBlankAssetID(), PrefsManager.Instance.GetInt("highestPrestige", 0), false, 0, 0, string.Empty));
			}

			// Resolved in a fixed order, assault through scout, each class with its padded slots.
			// With four slots per class the list has 28 entries, and CustomizeUnlockables receives
			// them in that order.
			List<Objects.AvatarCustomization.Unlockable> unlockables = new List<Objects.AvatarCustomization.Unlockable>();
			unlockables.AddRange(assaultUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(sniperUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(combatUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(medicUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(engineerUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(stealthUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));
			unlockables.AddRange(scoutUnlockables.Select(unlockable => UnlockablesManager.Instance.GetUnlockableClass(unlockable.unlockableAssetId)));

			OutfitPresetCharacter character = this.GetComponentInChildren<OutfitPresetCharacter>(true);
			// Every cosmetic category is cleared before CustomizeUnlockables applies the new list,
			// so nothing from the previous preset stays on the character.
			character.ClearShoes();
			character.ClearHairs();
			character.ClearBottomUnderwears();
			character.ClearTopUnderwears();
			character.ClearArtifactHelmets();
			character.ClearArtifactBackpacks();
			character.ClearArtifactGadgets();
			character.ClearArtifactAttachments();
			character.ClearFaceAccessories();
			character.ClearBackAccessories();
			character.ClearHeadAccessories();
			character.ClearGlasses();
			character.ClearGloves();
			character.ClearFootwear();
			character.ClearHats();
			character.ClearPants();
			character.ClearShirts();
			character.ClearVests();
			character.ClearSkinColors();
			character.CustomizeUnlockables(unlockables, this.currentOutfitPreset.gender, this.currentOutfitPreset.mmr);
			if (this.customizeUnlockables != null)
			{
				this.customizeUnlockables.Clear();
			}

			// Old grid items lose their button listeners before being destroyed, and the list is
			// emptied afterwards, so the rebuild below starts from nothing.
			foreach (OutfitUnlockableGridItem outfitUnlockableGridItem in this.itemsInSubTab)
			{
				OutfitPresetUnlockable[] unlockablesInGrid = outfitUnlockableGridItem.GetComponentsInChildren<OutfitPresetUnlockable>(true);
				foreach (OutfitPresetUnlockable unlockable in unlockablesInGrid)
				{
					unlockable.actionButton.onClick.RemoveAllListeners();
					unlockable.outfitPreview.actionButton.onClick.RemoveAllListeners();
				}
				
				Destroy(outfitUnlockableGridItem.gameObject);
			}

			if (this.itemsInSubTab != null)
			{
				this.itemsInSubTab.Clear();
			}

			this.ReloadUnlockables();
			
			// The fourth tab found in the container becomes the last toggle, and the grid opens on
			// Artifacts. At least four tabs must exist, or this index throws.
			this.lastTabToggle = this.cosmeticTabContainer.GetComponentsInChildren<OutfitPresetCosmeticTab>(true).ToList()[3].tabToggle;
			this.lastSelectedTab = "Artifacts";
			this.SetupItemsInGrid(this.lastSelectedTab);
			
			// Any earlier wiring coroutine is stopped, so only one waits on the new grid rebuild.
			if (this.setupGamepadNav != null)
			{
				StopCoroutine(this.setupGamepadNav);
			}

			this.setupGamepadNav = StartCoroutine(this.C_SetHelpersFromCurrentTab());
		}

		private void SortUnlockables()
		{
			foreach (KeyValuePair<string, List<OutfitUnlockableGridItem>> keyValuePair in GameSettings.Instance.avatarCosmeticsDict)
			{
				// Blank slots and items for the other gender are filtered out, so only real items
				// of the preset's gender are reordered.
				List<OutfitUnlockableGridItem> unlockableInfos = new List<OutfitUnlockableGridItem>(from x in this.itemsInSubTab where x.gender == this.currentOutfitPreset.gender && x.unlockableInfo.unlockableAssetId != ATHelper.GetBlankAssetID() select x);
				// Pref values 0 and 1 sort by mmr ascending, 2 by mmr descending, 3 by name
				// ascending and 4 by name descending. Any other value keeps the filtered order.
				switch (PrefsManager.Instance.GetInt("unlockablesSort"))
				{
					case 0:
						{
							unlockableInfos = unlockableInfos.OrderBy((OutfitUnlockableGridItem x) => x.unlockableInfo.mmr).ToList<OutfitUnlockableGridItem>();
							break;
						}

					case 1:
						{
							unlockableInfos = unlockableInfos.OrderBy((OutfitUnlockableGridItem x) => x.unlockableInfo.mmr).ToList<OutfitUnlockableGridItem>();
							break;
						}

					case 2:
						{
							unlockableInfos = unlockableInfos.OrderByDescending((OutfitUnlockableGridItem x) => x.unlockableInfo.mmr).ToList<OutfitUnlockableGridItem>();
							break;
						}

					case 3:
						{
							unlockableInfos = unlockableInfos.OrderBy(delegate (OutfitUnlockableGridItem x)
							{
								// The name falls back from the info's name to the slot's
								// unlockable class name, then to an empty string, so no sort key
								// is null.
								UnlockableInfo unlockableInfo = x.unlockableInfo;
								object itemName = (unlockableInfo != null) ? unlockableInfo.name : null;
								if (itemName == null)
								{
									Unlockable unlockableClass = x.unlockable.GetComponent<OutfitPresetUnlockable>().UnlockableClass;
									itemName = ((unlockableClass != null) ? unlockableClass.Name : null) ?? "";
								}
								return itemName;
							}).ToList<OutfitUnlockableGridItem>();
							break;
						}
					case 4:
						{
							unlockableInfos = unlockableInfos.OrderByDescending(delegate (OutfitUnlockableGridItem x)
							{
								UnlockableInfo unlockableInfo = x.unlockableInfo;
								object itemName = (unlockableInfo != null) ? unlockableInfo.name : null;
								if (itemName == null)
								{
									Unlockable unlockableClass = x.unlockable.GetComponent<OutfitPresetUnlockable>().UnlockableClass;
									itemName = ((unlockableClass != null) ? unlockableClass.Name : null) ?? "";
								}
								return itemName;
							}).ToList<OutfitUnlockableGridItem>();
							break;
						}
				}
				
				// Each item's sibling index follows its sorted position, which is the order the
				// layout shows.
				for (int i = 0; i < unlockableInfos.Count; i++)
				{
					unlockableInfos[i].transform.SetSiblingIndex(i);
				}
			}

			// StartCoroutine runs C_SetupItemsInGrid up to its first yield at once, so
			// itemsInSubTab already holds the tab's items when the loop below reads it.
			this.SetupItemsInGrid(this.lastSelectedTab);
			foreach (KeyValuePair<string, List<OutfitUnlockableGridItem>> classNameKvp in GameSettings.Instance.avatarCosmeticsDict)
			{
				List<OutfitUnlockableGridItem> unlockablesInSort = new List<OutfitUnlockableGridItem>(from x in this.itemsInSubTab where x.gender == this.currentOutfitPreset.gender && x.unlockableInfo.unlockableAssetId != ATHelper.GetBlankAssetID() select x);
				// Starts at -1 so the entry keyed with _-1 goes first, and entry n goes to sibling
				// n + 1. With three items, keys -1, 0, 1 and 2 take positions 0 to 3. A missing
				// key throws KeyNotFoundException.
				for (int i = -1; i < unlockablesInSort.Count; i++)
				{
					if (i < 0)
					{
						this.customizeUnlockables[classNameKvp.Key + "_" + i].transform.SetSiblingIndex(0);
					}
					else
					{
						this.customizeUnlockables[classNameKvp.Key + "_" + i].transform.SetSiblingIndex(i + 1);
					}
				}
			}
		}

		private OutfitPresetUnlockable InstantiateUnlockable(Objects.UnlockableInfo unlockable)
		{
			// The click closures capture this local, so each button selects the info it was
			// created with.
			UnlockableInfo unlockableInfo = unlockable;
			// The parent is the scroll view named after the info's class name. An unknown class
			// name throws KeyNotFoundException.
			GameObject gameObject = UnityEngine.Object.Instantiate(this.presetUnlockablePrefab,
				this.unlockableScrollViewDict[unlockableInfo.className].transform);
			// Named as class name, underscore and slot index.
			gameObject.name = unlockableInfo.className + "_" + unlockableInfo.unlockableIndex;
			OutfitPresetUnlockable newUnlockableHandler = gameObject.GetComponent<OutfitPresetUnlockable>();
			newUnlockableHandler.actionButton.onClick.AddListener(delegate {
				this.SelectUnlockable(unlockableInfo);
			});

			newUnlockableHandler.outfitPreview.actionButton.onClick.AddListener(delegate {
				this.SelectUnlockable(unlockableInfo);
			});

			// Every created slot is recorded so C_SetHelpersFromCurrentTab can wire navigation
			// across them.
			this.addUnlockableButtons.Add(gameObject);
			return newUnlockableHandler;
		}

		private void SelectUnlockable(Objects.UnlockableInfo unlockableInfo)
		{
			// Without subscribers, the click does nothing.
			if (this.OnUnlockableSelected != null)
			{
				this.OnUnlockableSelected(unlockableInfo.unlockableAssetId, unlockableInfo.className);
			}
		}

		private void ReloadUnlockables()
		{
			OutfitPresetCharacter character = this.GetComponentInChildren<OutfitPresetCharacter>(true);
			// The character is reloaded before the tabs refresh their toggles.
			character.ReloadCosmetics();

			foreach (OutfitPresetCosmeticTab cosmeticTab in this.cosmeticTabs)
			{
				cosmeticTab.SetupToggles();
			}
		}

		private void ResetSwipeCooldown()
		{
			this.inSwipeCooldown = true;
			this.swipeCooldown = 0.25f;
		}

		public void SetupItemsInGrid(string type, int page = -1)
		{
			// Only one rebuild runs at a time. A newer request stops the older coroutine, and the
			// handle is simply replaced by the new one.
			if (this.setupItemsGridCoroutine != null)
			{
				StopCoroutine(this.setupItemsGridCoroutine);
			}
			
			this.setupItemsGridCoroutine = StartCoroutine(this.C_SetupItemsInGrid(type, page));
		}

		private IEnumerator C_SetupItemsInGrid(string type, int page = -1)
		{
			// The previous grid items are hidden and the dictionary is emptied, but their objects
			// are not destroyed.
			this.ClearItemsInGrid(true);
			List<OutfitUnlockableGridItem> availableItemsInTab = new List<OutfitUnlockableGridItem>(this.GetAvailableItemsInTab(type));
			// Set before the first yield, so code that runs while the rebuild is in progress
			// already sees the new item list.
			this.itemsInSubTab = new List<OutfitUnlockableGridItem>(availableItemsInTab);
			for (var i = 0; i < availableItemsInTab.Count; i++)
			{
				// Waits one frame before each item, so n items take n frames and the busy handle
				// stays set the whole time.
				yield return null;
				OutfitUnlockableGridItem outfitUnlockableGridItem = availableItemsInTab[i];
				if (outfitUnlockableGridItem.unlockableInfo.unlockableAssetId == ATHelper.GetBlankAssetID())
				{
					// Blank entries take their displayed label as their name, which becomes their
					// dictionary key below.
					outfitUnlockableGridItem.name = outfitUnlockableGridItem.gameObject.GetComponentInChildren<TMP_Text>(true).text;
				}

				// Keys are GameObject names, and Add throws if two items share one.
				this.itemGrid.Add(outfitUnlockableGridItem.name, outfitUnlockableGridItem);
            }

			// With the default page of -1 this stores -1, and SetPageInfo then disables the up
			// button.
			this.currentPage = page;
			this.SetPageInfo();

			this.setupItemsGridCoroutine = null;
		}

		private void ClearItemsInGrid(bool refresh, bool destroy = false)
		{
			// Every item is hidden. With destroy set, both buttons' listeners are also stripped
			// and the object is destroyed; refresh empties the dictionary afterwards.
			foreach (var t in this.itemGrid)
			{
				t.Value.gameObject.SetActive(false);
				if (destroy)
				{
					t.Value.outfitPreview.actionButton.onClick.RemoveAllListeners();
					t.Value.actionButton.onClick.RemoveAllListeners();
					Destroy(t.Value.gameObject);
				}
			}

			if (refresh)
			{
				this.itemGrid.Clear();
			}
		}

		public void SwitchToNextPageInGrid(bool down)
		{
			// Ignored while a rebuild runs, so repeated input can't queue page changes.
			if (this.setupItemsGridCoroutine != null)
				return;
			
			// Fewer than 20 items means a single page. Exactly 20 still passes and allows pages 0
			// and 1, since 20 / 20 is 1.
			if (this.itemsInSubTab.Count < 20)
				return;

			// When down is true the page number goes up. With 45 items the clamp range is 0..2, so
			// from page 2 the page stays 2, but the grid is still rebuilt.
			if (down)
			{
				this.currentPage = Mathf.Clamp(currentPage + 1, 0, this.itemsInSubTab.Count / 20);
			}
			else
			{
				this.currentPage = Mathf.Clamp(currentPage - 1, 0, this.itemsInSubTab.Count / 20);
			}
			
			this.SetupItemsInGrid(this.lastSelectedTab, this.currentPage);
		}

		private void SetPageInfo()
		{
			// The label is only set for empty and single-page grids; larger grids keep whatever
			// text the label already had.
			if (this.itemsInSubTab.Count == 0)
			{
				this.pageText.text = "No Items";
			}
			else if (this.itemsInSubTab.Count < 20)
			{
				this.pageText.text = "";
			}
			
			this.upButton.interactable = this.currentPage > 0;
			// With 45 items, Count / 20 is 2, so down is enabled on pages 0 and 1.
			this.downButton.interactable = this.currentPage < this.itemsInSubTab.Count / 20;
		}

		public List<OutfitUnlockableGridItem> GetAvailableItemsInTab(string type = "")
		{
			List<OutfitUnlockableGridItem> availableItems = new List<OutfitUnlockableGridItem>();

			// Returns a copy of every grid item in dictionary order, without filtering.
			if (type == "DisplayAllItems")
			{
				availableItems = new List<OutfitUnlockableGridItem>(this.itemGrid.Values.ToList());
				return availableItems;
			}
			
			// Any exception during filtering is swallowed, and the items gathered so far, possibly
			// none, are returned.
			try
			{
				// Class tabs and Artifacts both draw from the six artifact class names, adding
				// matches class by class in that list's order.
				List<string> itemKeys = new List<string> { "Assault", "Sniper", "Combat", "Medic", "Engineer", "Stealth", "Scout", "Artifacts" };
				if (itemKeys.Contains(type))
				{
					List<string> artifacts = new List<string>
						{ "Artifact1", "Artifact2", "Artifact3", "Artifact4", "ArtifactAttachment1", "ArtifactAttachment2" };

					if (type != "Artifacts")
					{
						artifacts.ForEach(
							x => availableItems.AddRange(this.itemGrid.Values.ToList().FindAll(y => y.className == x && type != "Artifacts"))
						);
					}
					else
					{
						artifacts.ForEach(
							x => availableItems.AddRange(this.itemGrid.Values.ToList().FindAll(y => y.className == x && type == "Artifacts"))
						);
					}
				}
				else
				{
					// Rarity-suffixed and alias tab names collapse to one class name: HeadgearEpic
					// and Headwear both give Hats, and Shoes and Shoe join Footwear. A name with
					// no case leaves the empty string, so only items whose className is empty
					// match it.
					string itemClassName = string.Empty;
					switch (type)
					{
						case "HeadgearUncommon":
						case "HeadgearRare":
						case "HeadgearEpic":
						case "HeadgearLegendary":
						case "HeadgearMasterwork":
						case "HeadgearLimited":
						case "Headgear":
						case "Headwear":
							itemClassName = "Hats";
							break;
						case "FaceAccessoryUncommon":
						case "FaceAccessoryRare":
						case "FaceAccessoryEpic":
						case "FaceAccessoryLegendary":
						case "FaceAccessoryMasterwork":
						case "FaceAccessoryLimited":
						case "FaceAccessory":
							itemClassName = "FaceAccessories";
							break;
						case "BackAccessoryUncommon":
						case "BackAccessoryRare":
						case "BackAccessoryEpic":
						case "BackAccessoryLegendary":
						case "BackAccessoryMasterwork":
						case "BackAccessoryLimited":
						case "BackAccessory":
							itemClassName = "BackAccessories";
							break;
						case "HeadAccessoryUncommon":
						case "HeadAccessoryRare":
						case "HeadAccessoryEpic":
						case "HeadAccessoryLegendary":
						case "HeadAccessoryMasterwork":
						case "HeadAccessoryLimited":
						case "HeadAccessory":
							itemClassName = "HeadAccessories";
							break;
						case "GlassesUncommon":
						case "GlassesRare":
						case "GlassesEpic":
						case "GlassesLegendary":
						case "GlassesMasterwork":
						case "GlassesLimited":
						case "Glasses":
						case "Glass":
							itemClassName = "Glasses";
							break;
						case "GlovesUncommon":
						case "GlovesRare":
						case "GlovesEpic":
						case "GlovesLegendary":
						case "GlovesMasterwork":
						case "GlovesLimited":
						case "Gloves":
							itemClassName = "Gloves";
							break;
						case "FootwearUncommon":
						case "FootwearRare":
						case "FootwearEpic":
						case "FootwearLegendary":
						case "FootwearMasterwork":
						case "FootwearLimited":
						case "Footwear":
							itemClassName = "Footwear";
							break;
						case "HairstyleUncommon":
						case "HairstyleRare":
						case "HairstyleEpic":
						case "HairstyleLegendary":
						case "HairstyleMasterwork":
						case "HairstyleLimited":
						case "Hairstyle":
						case "Hair":
							itemClassName = "Hairs";
							break;
						case "TopUnderwearUncommon":
						case "TopUnderwearRare":
						case "TopUnderwearEpic":
						case "TopUnderwearLegendary":
						case "TopUnderwearMasterwork":
						case "TopUnderwearLimited":
						case "TopUnderwear":
							itemClassName = "TopUnderwears";
							break;
						case "BottomUnderwearUncommon":
						case "BottomUnderwearRare":
						case "BottomUnderwearEpic":
						case "BottomUnderwearLegendary":
						case "BottomUnderwearMasterwork":
						case "BottomUnderwearLimited":
						case "BottomUnderwear":
							itemClassName = "BottomUnderwears";
							break;
						case "ShirtUncommon":
						case "ShirtRare":
						case "ShirtEpic":
						case "ShirtLegendary":
						case "ShirtMasterwork":
						case "ShirtLimited":
						case "Shirt":
						case "Top":
							itemClassName = "Shirts";
							break;
						case "VestUncommon":
						case "VestRare":
						case "VestEpic":
						case "VestLegendary":
						case "VestMasterwork":
						case "VestLimited":
						case "Vest":
							itemClassName = "Vests";
							break;
						case "PantsUncommon":
						case "PantsRare":
						case "PantsEpic":
						case "PantsLegendary":
						case "PantsMasterwork":
						case "PantsLimited":
						case "Pants":
						case "Bottom":
							itemClassName = "Pants";
							break;
						case "Shoes":
						case "Shoe":
							itemClassName = "Footwear";
							break;
						case "SkinColor1":
						case "SkinColor2":
						case "SkinColor3":
						case "SkinColor4":
						case "SkinColor5":
						case "SkinColor6":
						case "SkinColor":
							itemClassName = "SkinColors";
							break;
						case "Artifacts":
							itemClassName = "Artifacts";
							break;
					}
					
					availableItems = this.itemGrid.Values.ToList().FindAll(x => x.className == itemClassName);
				}
			}
			catch { }

			return availableItems;
		}

		private void OnTabSelected(object sender, EventArgs eventArgs)
		{
			// The sender must be an OutfitPresetCosmeticTab, or the cast throws.
			OutfitPresetCosmeticTab currentTab = (OutfitPresetCosmeticTab)sender;
			Toggle currentTabToggle = currentTab.tabToggle;
			this.lastTabToggle = currentTabToggle;
			this.lastSelectedTab = currentTab.name;
			// Tab names are reduced to the first class keyword they contain, checked from Scout
			// down to Assault, so a name holding two keywords takes the earlier one in that order.
			// A name with no keyword is used whole for the sprite lookup.
			string untranslatableTab = currentTab.name;
			if (untranslatableTab.Contains("Scout"))
			{
				untranslatableTab = "Scout";
			}
			else if (untranslatableTab.Contains("Stealth"))
			{
				untranslatableTab = "Stealth";
			}
			else if (untranslatableTab.Contains("Engineer"))
			{
				untranslatableTab = "Engineer";
			}
			else if (untranslatableTab.Contains("Medic"))
			{
				untranslatableTab = "Medic";
			}
			else if (untranslatableTab.Contains("Combat"))
			{
				untranslatableTab = "Combat";
			}
			else if (untranslatableTab.Contains("Sniper"))
			{
				untranslatableTab = "Sniper";
			}
			else if (untranslatableTab.Contains("Assault"))
			{
				untranslatableTab = "Assault";
			}

			currentTab.tabIcon.sprite = EnumExtensions.GetSprite(untranslatableTab, "Classes");
			// All scroll views are hidden whenever a tab event arrives, whether or not that tab's
			// toggle is on.
			for (int i = 0; i < this.unlockableScrollViews.Length; i++)
			{
				this.unlockableScrollViews[i].SetActive(false);
			}
			// Only a tab that is on resets to page 0 and rebuilds the grid.
			if (currentTabToggle.isOn)
			{
				this.currentPage = 0;
				this.SetupItemsInGrid(this.lastSelectedTab, this.currentPage);
			}

			// Navigation is rewired after the rebuild, because the wiring coroutine waits for the
			// rebuild to finish.
			if (this.setupGamepadNav != null)
			{
				StopCoroutine(this.setupGamepadNav);
			}

			this.setupGamepadNav = StartCoroutine(this.C_SetHelpersFromCurrentTab());
		}

		private void ConfirmChanges()
		{
			// Dropping the listener makes further save clicks do nothing until
			// OnPresetEditedHandler adds it again.
			saveButton.onClick.RemoveAllListeners();
			if (this.OnConfirmChanges != null)
			{
				// Subscribers receive the edited working copy, not the original.
				this.OnConfirmChanges(this, this.currentOutfitPreset);
			}

			// Slides the panel out to x 540, the same end position RevertChanges uses.
			this.StopCoroutineSafe(this.lerpPanelInCoroutine);
			this.lerpPanelInCoroutine = StartCoroutine(this.C_LerpPanelIn(false, false));
			this.inPanel = false;
		}

		public void RevertChanges()
		{
			// Removes one subscription added by LoadPreset; if LoadPreset ran more than once, the
			// others stay.
			this.OnPresetEdited -= this.OnPresetEditedHandler;
			OutfitPresetCosmeticSlot[] cosmeticSlots = this.cosmeticTabContainer.GetComponentsInChildren<OutfitPresetCosmeticSlot>(true);
			foreach (OutfitPresetCosmeticSlot cosmeticSlot in cosmeticSlots)
			{
				cosmeticSlot.ClearSlot();
			}

			OutfitPresetCharacter character = this.GetComponentInChildren<OutfitPresetCharacter>(true);
			// Both the character's rig and its 3D asset are reset, the first for the working
			// copy's gender.
			UnlockablesManager.Instance.ResetCustomUnlockable(character.SKRChar, gender: this.currentOutfitPreset.gender);
			UnlockablesManager.Instance.ResetCustomUnlockable(character.Asset3D);
			this.ResetPanel();
			this.LerpPanelIn(false, false);
			this.inPanel = false;
		}

		private void ResetPanel()
		{
			// Empties the lists without destroying grid objects, then restores default unlockables
			// and refreshes the character and the tab toggles.
			this.itemsInSubTab.Clear();
			this.customizeUnlockables.Clear();
			UnlockablesManager.Instance.SetDefaultCustomizeUnlockables();
			OutfitPresetCharacter character = this.GetComponentInChildren<OutfitPresetCharacter>(true);
			character.ReloadCosmetics();
			foreach (OutfitPresetCosmeticTab cosmeticTab in this.cosmeticTabs)
			{
				cosmeticTab.SetupToggles();
			}
		}

		private void OnPresetEditedHandler()
		{
			// Clearing before adding keeps a single ConfirmChanges listener, however often this
			// runs.
			saveButton.onClick.RemoveAllListeners();
			saveButton.onClick.AddListener(this.ConfirmChanges);
		}

		private void StopCoroutineSafe(Coroutine coroutineRef)
		{
			// Skips StopCoroutine when nothing was stored. The field itself is not cleared.
			if (coroutineRef != null)
			{
				StopCoroutine(coroutineRef);
			}
		}

		public void LerpPanelIn(bool lerpIn, bool instant)
		{
			// Instant moves skip the coroutine and leave any running slide alone: moving in goes
			// to x -540 and moving out to x 540.
			if (instant)
			{
				if (lerpIn)
				{
					this.C_LerpIn_Instant(lerpIn, new Vector2(-540, 0));
				}
				else
				{
					this.C_LerpIn_Instant(lerpIn, new Vector2(540, 0));
				}
				
				return;
			}
			
			// Stops a running slide first so two coroutines don't fight over the position.
			this.StopCoroutineSafe(this.lerpPanelInCoroutine);
			this.lerpPanelInCoroutine = StartCoroutine(this.C_LerpPanelIn(lerpIn, instant));
		}

		private IEnumerator C_LerpPanelIn(bool lerpIn, bool instant)
		{
			// Moving in slides from x 540 to -540 over 0.1 seconds of unscaled time; moving out
			// swaps the two points.
			float duration = 0.1f;
			Vector2 start = lerpIn ? new Vector2(540, 0) : new Vector2(-540, 0);
			Vector2 end = lerpIn ? new Vector2(-540, 0) : new Vector2(540, 0);
            // The loop may end before t reaches 1, so the end point is set after it. For
            // example, 0.1 seconds at 60 frames per second is about six
            // steps.
            for (float i = 0; i <= duration; i += Time.unscaledDeltaTime)
            {
                this.rectTransform.anchoredPosition = Vector2.Lerp(start, end, i / duration);
                yield return null;
            }

			this.rectTransform.anchoredPosition = end;
			yield break;
		}

		private void C_LerpIn_Instant(bool lerpIn, Vector2 destination)
		{
			// Sets the position within the same frame, with no coroutine involved.
			this.rectTransform.anchoredPosition = destination;
		}

		public void IncreaseTab(bool increase)
		{
			if (increase)
			{
				// Indexes are sibling positions in the tab container, and child 0 is never chosen.
				// With nine children, stepping up from 8 wraps to 1, and stepping down from 1
				// wraps to 8.
				int indexToToggle = this.lastTabToggle.transform.GetSiblingIndex() + 1;
				if (this.cosmeticTabContainer.transform.childCount - 1 < indexToToggle)
				{
					indexToToggle = 1;
				}

				this.cosmeticTabContainer.transform.GetChild(indexToToggle).GetComponent<Toggle>().isOn = true;
            }
			else
			{
				int indexToToggle = this.lastTabToggle.transform.GetSiblingIndex() - 1;
				if (indexToToggle <= 0)
				{
					indexToToggle = this.cosmeticTabContainer.transform.childCount - 1;
				}

                this.cosmeticTabContainer.transform.GetChild(indexToToggle).GetComponent<Toggle>().isOn = true;
            }
		}

		private void RStickPressed(InputAction.CallbackContext context)
		{
			// Press and release both start the coroutine, but only a press, where down is true,
			// can change tabs.
			if (context.started)
			{
				StartCoroutine(this.AfterRJoystickPressed(true));
			}
			else if (context.canceled)
			{
				StartCoroutine(this.AfterRJoystickPressed(false));
			}
		}

		private IEnumerator AfterRJoystickPressed(bool down)
		{
			// Reads the stick once. On a press, a nonzero x leads to exactly one tab change, since both
			// branches break, and a stick pushed right moves to the previous tab.
			Vector2 value = Gamepad.current.rightStick.value;
			value = Gamepad.current.rightStick.value;

			// On release, down is false and the loop is skipped, so the tab stays as it is.
			while (down && value.x != 0f)
			{
				if (Gamepad.current.rightStick.value.x > 0f)
				{
					this.IncreaseTab(false);
					break;
				}
				else
				{
					this.IncreaseTab(true);
					break;
				}
			}

			yield break;
		}

		public void SetHelpersFromCurrentTab()
		{
			// Restarts the wiring so the newest grid is the one that gets wired.
			this.StopCoroutineSafe(this.setupGamepadNav);
			this.setupGamepadNav = StartCoroutine(this.C_SetHelpersFromCurrentTab());
		}

		private IEnumerator C_SetHelpersFromCurrentTab()
		{
			// Waits until no grid rebuild is running, so the wiring reads the finished grid.
			yield return new WaitUntil(() => this.setupItemsGridCoroutine == null);
			for (int i = 0; i < this.addUnlockableButtons.Count; i++)
			{
				// Branches are tried in order: the slot at sibling 0, then the last slot, then
				// index 3, then the rest. The later branches read index i - 1, and the last slot
				// also reads index 3, so they assume at least four slots with the first one at
				// sibling 0.
				if (this.addUnlockableButtons[i].transform.GetSiblingIndex() == 0)
				{
					// NON-MODULAR Gamepad Behaviour
					Button actionButton = addUnlockableButtons[i].GetComponentInChildren<OutfitPresetUnlockable>(true).actionButton;

					Navigation buttonNav = actionButton.navigation;
					buttonNav.mode = Navigation.Mode.Explicit;
					// From the first slot, left goes back to the current tab and up goes to the
					// save button.
					buttonNav.selectOnLeft = this.lastTabToggle;
					buttonNav.selectOnUp = saveButton;
					buttonNav.selectOnRight = null;
					buttonNav.selectOnDown = null;
					actionButton.navigation = buttonNav;
					
					// Modular Behaviour
					if (navHelper.modularNavArray.Length > 0)
					{
						// Entry 0 of the modular array describes the first slot. Left-stick paging
						// is turned on only when the tab has 20 or more items.
						this.navHelper.modularNavArray[0].up = saveButtonHandler;
						this.navHelper.modularNavArray[0].right = null;
						this.navHelper.modularNavArray[0].down = null;
						this.navHelper.modularNavArray[0].left = this.lastTabToggle.GetComponent<ModularUIButtonHandler>();
						this.navHelper.modularNavArray[i].unnavigablePadding = new Vector4(173f, 12f, 63f, 262f);
						if (this.itemsInSubTab.Count < 20)
						{
							this.navHelper.modularNavArray[0].useLeftJoystickAxis = false;
						}
						else
						{
							this.navHelper.modularNavArray[0].useLeftJoystickAxis = true;
							this.navHelper.modularNavArray[0].inAxis = new [] {"Navigate_ShowUI", "Navigate_ChangePage"};
						}
                    }
					
				}
				else if (i == this.addUnlockableButtons.Count - 1)
				{
					// NON-MODULAR Gamepad Behaviour
					Button actionButton = addUnlockableButtons[i].GetComponentInChildren<OutfitPresetUnlockable>(true).actionButton;
					
					Navigation buttonNav = actionButton.navigation;
					buttonNav.mode = Navigation.Mode.Explicit;
					// The last slot wraps around: right and down go to slot 0, up to slot 3, and
					// left to the slot before it. The preview button gets the same links below.
					buttonNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<Button>(true);
					buttonNav.selectOnUp = this.addUnlockableButtons[3].GetComponentInChildren<Button>(true);
					buttonNav.selectOnRight = this.addUnlockableButtons[0].GetComponentInChildren<Button>(true);
					buttonNav.selectOnDown = this.addUnlockableButtons[0].GetComponentInChildren<Button>(true);
					actionButton.navigation = buttonNav;

					Navigation outfitPreviewNav = actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation;
					outfitPreviewNav.mode = Navigation.Mode.Explicit;
					outfitPreviewNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnUp = this.addUnlockableButtons[3].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnRight = this.addUnlockableButtons[0].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnDown = this.addUnlockableButtons[0].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation = outfitPreviewNav;
					
					// Modular Behaviour
					if (this.navHelper.modularNavArray.Length > 0)
					{
						// The modular array is indexed by i here, so it needs an entry for every
						// slot up to the last one.
						this.navHelper.modularNavArray[i].left = this.addUnlockableButtons[i - 1].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].up = this.addUnlockableButtons[3].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].right = this.addUnlockableButtons[0].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[0].GetComponentInChildren<ModularUIButtonHandler>(true);
						if (this.itemsInSubTab.Count < 20)
						{
							this.navHelper.modularNavArray[i].useLeftJoystickAxis = false;
						}
						else
						{
							this.navHelper.modularNavArray[i].useLeftJoystickAxis = true;
							this.navHelper.modularNavArray[i].inAxis = new [] {"Navigate_ShowUI", "Navigate_ChangePage"};
						}
						this.navHelper.modularNavArray[i].unnavigablePadding = new Vector4(0f, 12f, 296f, 262f);
						
						// With fewer than 20 items but more than 20 slots, the right stick pages
						// and down links to slot 19. With 20 or more items, the same also requires
						// movedGrid, and either path resets movedGrid to false.
						if (this.itemsInSubTab.Count < 20)
						{
							if (this.addUnlockableButtons.Count > 20)
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage"};
								this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19].GetComponentInChildren<ModularUIButtonHandler>(true);
								this.movedGrid = false;
							}
							else
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = false;
								this.navHelper.modularNavArray[i].outAxis = new string[] {};
							}
						}
						else
						{
							if (this.addUnlockableButtons.Count > 20 && this.movedGrid)
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage", "Navigate_Up"};
								this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19].GetComponentInChildren<ModularUIButtonHandler>(true);
								this.movedGrid = false;
							}
							else
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = false;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_Up"};
							}
						}
					}
				}
				else if (i == 3)
				{
					// NON-MODULAR Gamepad Behaviour
					Button actionButton = addUnlockableButtons[i].GetComponentInChildren<OutfitPresetUnlockable>(true).actionButton;
					
					// Slot 3 links left and up to slot 2 and has no right or down neighbour,
					// unless the paging branches below set a down link to slot 19.
					Navigation buttonNav = actionButton.navigation;
					buttonNav.mode = Navigation.Mode.Explicit;
					buttonNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<Button>(true);
					buttonNav.selectOnUp = this.addUnlockableButtons[i - 1].GetComponentInChildren<Button>(true);
					buttonNav.selectOnRight = null;
					buttonNav.selectOnDown = null;
					actionButton.navigation = buttonNav;

					Navigation outfitPreviewNav = actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation;
					outfitPreviewNav.mode = Navigation.Mode.Explicit;
					outfitPreviewNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnUp = this.addUnlockableButtons[i - 1].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnRight = null;
					outfitPreviewNav.selectOnDown = null;
					actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation = outfitPreviewNav;
					
					// Modular Behaviour
					if (this.navHelper.modularNavArray.Length > 0)
					{
						this.navHelper.modularNavArray[i].left = this.addUnlockableButtons[i - 1].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].up = this.addUnlockableButtons[i - 1].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].right = null;
						this.navHelper.modularNavArray[i].down = null;
						this.navHelper.modularNavArray[i].unnavigablePadding = new Vector4(0f, 12f, 0f, 262f);
						
						if (this.itemsInSubTab.Count < 20)
						{
							if (this.addUnlockableButtons.Count > 20)
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage"};
								this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19].GetComponentInChildren<ModularUIButtonHandler>(true);
							} else {
								this.navHelper.modularNavArray[i].useRightJoystickAxis = false;
								this.navHelper.modularNavArray[i].outAxis = new string[] {};
							}
						}
						else
						{
							this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
							this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage", "Navigate_Up"};
							this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19].GetComponentInChildren<ModularUIButtonHandler>(true);
						}
					}
					
				}
				else
				{
					// NON-MODULAR Gamepad Behaviour
					Button actionButton = addUnlockableButtons[i].GetComponentInChildren<OutfitPresetUnlockable>(true).actionButton;
					
					// The remaining slots link left and up to the slot before them, forming a
					// chain back to the first slot.
					Navigation buttonNav = actionButton.navigation;
					buttonNav.mode = Navigation.Mode.Explicit;
					buttonNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<Button>(true);
					buttonNav.selectOnUp = this.addUnlockableButtons[i - 1].GetComponentInChildren<Button>(true);
					buttonNav.selectOnRight = null;
					buttonNav.selectOnDown = null;
					actionButton.navigation = buttonNav;

					Navigation outfitPreviewNav = actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation;
					outfitPreviewNav.mode = Navigation.Mode.Explicit;
					outfitPreviewNav.selectOnLeft = this.addUnlockableButtons[i - 1].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnUp = this.addUnlockableButtons[i - 1].GetComponentInChildren<OutfitPresetUnlockablePreview>(true).actionButton;
					outfitPreviewNav.selectOnRight = null;
					outfitPreviewNav.selectOnDown = null;
					actionButton.GetComponent<OutfitPresetUnlockablePreview>().actionButton.navigation = outfitPreviewNav;
					
					// Modular Behaviour
					if (this.navHelper.modularNavArray.Length > 0)
					{
						this.navHelper.modularNavArray[i].left = this.addUnlockableButtons[i - 1].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].up = this.addUnlockableButtons[i - 1].GetComponentInChildren<ModularUIButtonHandler>(true);
						this.navHelper.modularNavArray[i].right = null;
						if (this.itemsInSubTab.Count < 20)
						{
							this.navHelper.modularNavArray[i].useLeftJoystickAxis = false;
						}
						else
						{
							this.navHelper.modularNavArray[i].useLeftJoystickAxis = true;
							this.navHelper.modularNavArray[i].inAxis = new [] {"Navigate_ShowUI", "Navigate_ChangePage"};
						}
						this.navHelper.modularNavArray[i].down = null;
						this.navHelper.modularNavArray[i].unnavigablePadding = new Vector4(0f, 12f, 66f, 262f);
						
						if (this.itemsInSubTab.Count < 20)
						{
							// Slot i's down link reaches slot 19 + i only when that index exists.
							// With 24 slots, slot 4 links to slot 23 and slot 5 gets no link.
							if (this.addUnlockableButtons.Count > 20 && (this.addUnlockableButtons.Count - 1 >= 19 + i))
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage"};
								// The down target is offset by 19 + i. It is guarded against going
								// past the end in this branch and the one below.
								this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19 + i].GetComponentInChildren<ModularUIButtonHandler>(true);
								this.movedGrid = false;
							} else {
								this.navHelper.modularNavArray[i].useRightJoystickAxis = false;
								this.navHelper.modularNavArray[i].outAxis = new string[] {};
							}
						}
						else
						{
							if (this.addUnlockableButtons.Count > 20 && this.movedGrid && (this.addUnlockableButtons.Count - 1 >= 19 + i))
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = true;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_ChangePage", "Navigate_Up"};
								this.navHelper.modularNavArray[i].down = this.addUnlockableButtons[19 + i].GetComponentInChildren<ModularUIButtonHandler>(true);
								this.movedGrid = false;
							}
							else
							{
								this.navHelper.modularNavArray[i].useRightJoystickAxis = false;
								this.navHelper.modularNavArray[i].outAxis = new [] {"Navigate_Up"};
							}
						}
					}
					
				}

				// When the tab has no items, focus moves to the current tab toggle so the gamepad
				// keeps a selected control.
				if (this.addUnlockableButtons[i].transform.GetSiblingIndex() == 0 && this.itemsInSubTab.Count == 0)
				{
					EventSystem.current.SetSelectedGameObject(this.lastTabToggle.gameObject);
				}
			}
			
			// Clearing the handle marks the wiring as done, so StopCoroutineSafe skips it
			// afterwards.
			this.setupGamepadNav = null;
		}
	}
}
