/*
 * Runs the received-gifts panel and the sequence that opens one gift. ViewCard stores the chosen
 * entry and its gift in cachedFriendGiftUI and cachedGift, waits for the card assets, and styles
 * the card for the gift's type. OpenGiftReveal then plays the particles and animation, deletes the
 * entry and grants what it holds, and CloseGiftReveal stops the effects, undoes any item shown on
 * the pet and resets the blockers. Every step after ViewCard reads those two cached fields, so
 * ViewCard must run first. GetGiftbox both finds a type's styling and applies its sprites and
 * colours, so each lookup also restyles the UI.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utilities;
using Data;
using Managers;

public class GiftboxEffects : MonoBehaviour
{
   [Separator("Gift Panel")]
    [SerializeField] private GenericUIHandler giftPanelParent;
    [SerializeField] private FriendGiftUI friendGiftUIPrefab;
    [SerializeField] private Transform friendGiftUIParent;
    [SerializeField] private GameObject noGiftsObject, hasGiftsObject;
    [SerializeField] private ScrollRect giftScrollRect;
    [SerializeField] private GameObject loadingPanel;
    [SerializeField] private Button refreshButton;

    [Separator("Gift Card")]
    [SerializeField] private GameObject openGiftCardParent;
    [SerializeField] private Animator openGiftCardAnimator;
    [SerializeField] private Button openGiftButton;

    [Header("Card")]
    [SerializeField] private Image cardImage;
    [SerializeField] private TMP_Text toText;
    [SerializeField] private TMP_Text friendNameToText;
    [SerializeField] private TMP_Text fromText;
    [SerializeField] private TMP_Text friendNameFromText;
    [SerializeField] private TMP_Text messageText;

    [Separator("Giftbox Animation")]
    [SerializeField] private Animator openGiftAnimator;
    [SerializeField] private ParticleSystem[] giftParticleSystems;
    /// <summary>
    /// Maps a gift's giftableType string to a GiftType; every lookup falls back to Basic when the
    /// string has no entry.
    /// </summary>
    [SerializeField] private SerializableDictionary<string, GiftType> giftTypeMapping;
    /// <summary>
    /// Searched in order by GetGiftbox, which takes the first entry whose giftType matches, so a
    /// duplicate entry for a type is never reached.
    /// </summary>
    [SerializeField] private GiftboxEffectColors[] giftboxEffectColors;
    [SerializeField] private Image shineImage;
    [SerializeField] private GachaCardHandler cardHandler;
    [SerializeField] private Button closeGiftButton, equipButton;
    [SerializeField] private TMP_Text equipButtonText;
    [SerializeField] private Sprite[] equipButtonSprites;
    [SerializeField] private Color[] equipButtonColors;

    [Separator("Audio")]
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip giftOpenSfxClip;
    [SerializeField] private AudioClip cardFliesSfxClip;
    [SerializeField] private AudioClip giftboxAppearsSfxClip;
    [SerializeField] private float giftboxAppearsSfxDelay;

    [Separator("Gamepad")]
    [SerializeField] private GamepadNavHelper gamepadNavHelper;
    [SerializeField] private Image equipButtonGamepad;

    [Separator("Testing")]
    [SerializeField] private bool isTesting;
    [SerializeField] private bool isTestingForClip;
    [SerializeField] private CanvasGroup[] canvasGroupsToDisable;
    [SerializeField] private GameObject[] objectsToDisable;
    [SerializeField] private GiftType testGiftType;
    [SerializeField] private OfferUnlockable testGift;

    [System.Serializable]
    public enum GiftType
    {
        Basic,
        Blue,
        Yellow,
        Holiday,
        Love,
        Lunar,
        VelnodexGift1
    }
        
    [System.Serializable]
    public struct GiftboxEffectColors
    {
        public GiftType giftType;

        [Header("Box Sprites")]
        public Sprite giftboxSprite;

        [Header("Card Sprites")]
        public Sprite cardSprite;
        public Color bodyColor;
        public Color nameColor;
        public Color friendNameColor;

        [Header("Animation")]
        public int[] animationIndexesToInclude;
        public Color absorbColor;
        public Color shockwaveColor;
        public Color impactColor;
        public Color floatiesColor;
        public Color shineColor;
        public string idleAnim;
        public string openAnim;
        /// <summary>
        /// Seconds C_RevealGift waits after starting the open animation before it grants the gift;
        /// an Absorb effect adds 0.7 on top.
        /// </summary>
        public float waitTime;

        public AudioClip openSfxClip;
        public float openSfxDelay;
    }

    private float refreshTime;
    public const int MAX_TIME_TO_NEXT_REFRESH = 30;
    private bool isRefreshing;

    private FriendGiftUI cachedFriendGiftUI;
    /// <summary>
    /// Set when a card is viewed and set back to null by CloseGiftReveal; OpenGiftReveal and
    /// EquipUnlockable read .Value and need it set.
    /// </summary>
    private OfferUnlockable? cachedGift;

    public void OpenGiftsPanel()
    {
        // CloseGiftsPanel sets this event to null, so the listeners are saved here and put back
        // afterwards, then invoked once the panel is visible.
        var onOpenedGiftPanel = GiftboxEvent.ON_OPENED_GIFT_PANEL;
        CloseGiftsPanel();
        GiftboxEvent.ON_OPENED_GIFT_PANEL = onOpenedGiftPanel;
        GiftService.GetUserGifts(GiftService.GiftType.RECEIVED);

        gamepadNavHelper.cursorObject.SetActive(false);
        giftPanelParent.Toggle(true);

        GiftboxEvent.ON_OPENED_GIFT_PANEL?.Invoke();
    }

    private void ShowOrHideGiftsPanelObjects()
    {
        // While the loading panel is up both objects are hidden; after that, exactly one shows,
        // chosen by whether the list has any entries.
        noGiftsObject.SetActive(!loadingPanel.activeSelf && friendGiftUIParent.childCount == 0);
        hasGiftsObject.SetActive(!loadingPanel.activeSelf && friendGiftUIParent.childCount > 0);
    }

    public void CloseGiftsPanel()
    {
        if (gamepadNavHelper.currentlySelected != null)
        {
            gamepadNavHelper.currentlySelected.onNavInteracted.RemoveAllListeners();
            gamepadNavHelper.currentlySelected = null;
        }

        giftPanelParent.Toggle(false);
        giftScrollRect.ResetToTop();

        GiftboxEvent.ON_OPENED_GIFT_PANEL = null;
    }

    public bool IsOpen()
    {
        return giftPanelParent.IsActive();
    }

    public bool InAnimationOrRefreshing()
    {
        return openGiftCardParent.activeSelf || isRefreshing;
    }

    public void RefreshGifts()
    {
        // Blocks a second refresh until C_RefreshGifts clears the flag 1.5 seconds later, which
        // also limits how often the gift list can be requested.
        if (isRefreshing)
        {
            return;
        }
            
        foreach (Transform child in friendGiftUIParent)
        {
            // Unity's Destroy takes effect at the end of the frame, so these children still count
            // in childCount for the rest of this frame.
            Destroy(child.gameObject);
        }
        OpenGiftsPanel();

        isRefreshing = true;
        Services.CoroutineService.RunCoroutine(C_RefreshGifts());
    }

    private IEnumerator C_RefreshGifts()
    {
        // Realtime wait, so the cooldown still runs out when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(1.5f);

        isRefreshing = false;
    }

    public void GoToFriendsPanel()
    {
        giftPanelParent.Toggle(false);
        GiftboxEvent.ON_OPENED_GIFT_PANEL = null;
    }

    public void ViewCard(FriendGiftUI friendGiftUI, bool testing)
    {
        // Started on this component, so the StopAllCoroutines in CloseGiftReveal cancels it if the
        // card is closed while assets are still loading.
        StartCoroutine(C_ViewCard(friendGiftUI, testing));
    }

    private IEnumerator C_ViewCard(FriendGiftUI friendGiftUI, bool testing)
    {
        // Reports the view to GiftService only the first time an entry is opened.
        if (friendGiftUI.Data.isRead == false)
        {
            GiftService.ViewGift(friendGiftUI);
        }

        // Cached before the wait so the gift and entry are already in place for any later reveal,
        // equip or close call.
        cachedGift = friendGiftUI.Data.offerUnlockable;
        cachedFriendGiftUI = friendGiftUI;
                
        yield return new WaitUntil(() => cardHandler.AllAssetsLoaded);

        openGiftAnimator.enabled = true;
        cardHandler.ToggleProgressBar(false);

        // SetEquipButton also builds the gamepad navigation for this gift, so it runs only after
        // the card assets are loaded.
        var unlockable = (OfferUnlockable)cachedGift;
        SetEquipButton(unlockable);
        string giftType = friendGiftUI.Data.giftableType;

        // Unknown gift types fall back to Basic; if giftboxEffectColors has no entry for the
        // resolved type, the card is left unstyled and the coroutine ends here.
        var mapping = GetGiftbox(giftTypeMapping.TryGetValue(giftType, out var type) ? type : GiftType.Basic);
        if (mapping == null)
        {
            yield break;
        }

        toText.color = mapping.Value.nameColor;
        toText.text = LocalizationManager.Instance.GetString("Gift_To");
        fromText.color = mapping.Value.nameColor;
        fromText.text = "FROM";

        friendNameToText.text = friendGiftUI.Data.receiver;
        friendNameToText.color = mapping.Value.friendNameColor;

        friendNameFromText.text = friendGiftUI.Data.sender;
        friendNameFromText.color = mapping.Value.friendNameColor;

        messageText.text = friendGiftUI.Data.giftMessage;

        // Stops clicks from reaching the gift list behind the card while the card is shown.
        giftPanelParent.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        openGiftAnimator.Play("Idle");

        cardHandler.areAssetsAvailable = true;

        Services.CoroutineService.RunCoroutine(PlayGiftAppearingSound());
    }

    public IEnumerator PlayGiftAppearingSound()
    {
        // Scaled-time wait, unlike the realtime waits elsewhere, so this delay stretches or stops
        // with Time.timeScale.
        yield return new WaitForSeconds(giftboxAppearsSfxDelay);

        audioSource.PlayOneShot(giftboxAppearsSfxClip);
    }

    public void OpenGiftReveal()
    {
        Services.CoroutineService.RunCoroutine(C_RevealGift());
    }

    private IEnumerator C_RevealGift()
    {
        string giftType = cachedFriendGiftUI.Data.giftableType;
        var mapping = GetGiftbox(giftTypeMapping.TryGetValue(giftType, out var type) ? type : GiftType.Basic);

        // Set up effects
        float extraWait = 0;
        // Only the systems listed for this gift type are coloured and played; the rest stay idle.
        foreach (var index in mapping.Value.animationIndexesToInclude)
        {
            var p = giftParticleSystems[index];
            var main = p.main;

            // The text after the first underscore in a system's name picks its colour: a system
            // named FX_Absorb takes absorbColor and adds 0.7 seconds to the wait, while a name
            // matching no case keeps its colour and still plays.
            switch (p.name.Split('_')[1])
            {
                case "Absorb":
                    main.startColor = mapping.Value.absorbColor;
                    extraWait = 0.7f;
                    break;
                    
                case "Shockwave":
                    main.startColor = mapping.Value.shockwaveColor;
                    break;
                    
                case "Impact":
                    main.startColor = mapping.Value.impactColor;
                    break;
                    
                case "Floaties":
                    main.startColor = mapping.Value.floatiesColor;
                    break;
            }
                
            p.Play();
        }

        // Set up card shine
        shineImage.color = mapping.Value.shineColor;

        // Disabled so the reveal cannot start twice; CloseGiftReveal and C_SetupGamepad turn it
        // back on.
        openGiftButton.interactable = false;

        openGiftAnimator.Play(mapping.Value.openAnim);

        Components.Instance.StartCoroutine(cardHandler.C_OpenGiftbox());
        audioSource.PlayOneShot(giftOpenSfxClip);

        if (mapping.Value.openSfxClip != null)
        {
            Components.Instance.StartCoroutine(C_PlaySpecialOpenSfx(mapping.Value.openSfxDelay, mapping.Value.openSfxClip));
        }

        // For example, a waitTime of 2 with an Absorb system waits 2.7 scaled seconds before the
        // gift is granted.
        yield return new WaitForSeconds(mapping.Value.waitTime + extraWait);

        FindFirstObjectByType<CursorController>().DisableCursor(false);

        // Hides the giftbox layer and lets clicks through it; CloseGiftReveal restores alpha 1 and
        // blocking.
        var effectsCanvasGroup = openGiftAnimator.GetComponent<CanvasGroup>();
        effectsCanvasGroup.blocksRaycasts = false;
        effectsCanvasGroup.alpha = 0;
        // The list entry is removed before the contents are granted, while cachedFriendGiftUI
        // still points at it for CloseGiftReveal's type lookup.
        cachedFriendGiftUI.Delete();
        cardHandler.ToggleIdlePanelUI(true);
            
        AddUnlockablesAndCurrency(cachedGift.Value);

        cardHandler.CloseGiftbox();
    }

    private IEnumerator C_PlaySpecialOpenSfx(float delay, AudioClip clip)
    {
        yield return new WaitForSeconds(delay);

        audioSource.PlayOneShot(clip);
    }

    public void CloseGiftReveal(bool clearGift)
    {
        // Cancels only coroutines started through this component's StartCoroutine, such as
        // C_ViewCard and C_SetupGamepad; coroutines run through CoroutineService or
        // Components.Instance are not stopped here.
        StopAllCoroutines();

        // With no cached entry, or an unmapped type, the Basic styling is used, so the particle
        // systems to stop are those listed for Basic.
        var mapping = GetGiftbox(
            cachedFriendGiftUI is not null && giftTypeMapping.TryGetValue(cachedFriendGiftUI.Data.giftableType, out var type)
                ? type
                : GiftType.Basic);

        // Disable any effects still playing
        foreach (var index in mapping.Value.animationIndexesToInclude)
        {
            var p = giftParticleSystems[index];
            p.Stop();
            p.Clear();
        }

        // Disable idle animation and play the glowing effect again
        openGiftAnimator.Play("Loop");

        if (cachedGift.HasValue)
        {
            var unlockable = cachedGift.Value;
            // Drops the last two characters of Type to get its category, so a Type of bauble01
            // gives bauble and BACK+01 gives BACK+; a null Type becomes an empty string and
            // matches no case.
            switch (unlockable.Type?[..(unlockable.Type.Length - 2)] ?? "")
            {
                case "bauble":
                    // Clears the bauble slot on the pet and destroys the object under itemPivotC,
                    // after moving it out from under the pivot.
                    PetController.petOnAppearance.itemC = null;
                    cardHandler.heartQueenPromoter.SetActive(false);

                    var itemController = FindAnyObjectByType<ItemController>();
                    Transform target = itemController.itemPivotC.GetChild(0);
                    target.SetParent(itemController.transform);

                    Destroy(target.gameObject);
                    break;
                    
                case "BACK+":
                    // Clears the back slot on the pet and moves the back item from itemPivotD into
                    // its BackObject's clipFolderTransform rather than destroying it.
                    PetController.petOnAppearance.itemD = null;
                    cardHandler.heartQueenPromoter.SetActive(false);

                    var target2 = FindAnyObjectByType<ItemController>().itemPivotD.GetChild(0);
                    target2.SetParent(target2.GetComponent<BackObject>().clipFolderTransform);

                    cardHandler.ToggleIdlePanelUI(true);
                    cardHandler.RatePanel.SetActive(true);
                    break;
            }


            cachedGift = null;
        }

        cardHandler.ToggleContent(false);
        cardHandler.ToggleProgressBar(true);

        // Enable canvas group blocker
        var canvasGroup = openGiftAnimator.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;

        // Passing false keeps the cached entry, so later calls still resolve the same gift type
        // for styling.
        if (clearGift)
        {
            cachedFriendGiftUI = null;
        }
        openGiftButton.interactable = true;
    }

    public GiftboxEffectColors? GetGiftbox(GiftType giftType)
    {
        // Styling is applied as a side effect of the lookup, and every caller triggers it, so the
        // card, box and gacha colours always match the last type looked up.
        foreach (var mapping in giftboxEffectColors)
        {
            if (mapping.giftType != giftType) continue;

            cardImage.sprite = mapping.cardSprite;

            openGiftAnimator.GetComponent<Image>().sprite = mapping.giftboxSprite;
            // GetComponentsInChildren also returns the Image on the animator object itself, so
            // that sprite is set a second time here.
            foreach (var child in openGiftAnimator.GetComponentsInChildren<Image>())
            {
                child.sprite = mapping.giftboxSprite;
            }

            // Lunar and VelnodexGift1 have no gacha colour set and pass -1.
            cardHandler.SetMolangGachaColors(
                giftType switch
                {
                    GiftType.Basic => 1,
                    GiftType.Blue => 2,
                    GiftType.Yellow => 3,
                    GiftType.Holiday => 4,
                    GiftType.Love => 5,
                    _ => -1
                });

            // Holiday gifts get one OK-button colour and every other type gets the other.
            var okButtonColor = giftType == GiftType.Holiday ? ACTools.HexToColor("3A843C") :
                ACTools.HexToColor("922EB3");
            cardHandler.CardOKButtonColor = okButtonColor;

            return mapping;
        }

        // Reached only when no entry in giftboxEffectColors has this type; callers that read
        // .Value then fail.
        return null;
    }

    private void AddUnlockablesAndCurrency(OfferUnlockable unlockable)
    {
        bool shouldAddBauble = false;
        bool shouldAddBack = false;

        var allUnlockables = DataManager.Instance.GameData.UserUnlockablesData.UnlockablesRef.List;

        // Category is found by trimming two characters from Type, as in CloseGiftReveal; here a
        // null Type is passed as null and matches no case.
        switch (unlockable.Type?[..(unlockable.Type.Length - 2)])
        {
            case "BACK+":
                // A back item counts as new only when its inventory type is not Item and its id is
                // not already among the user's unlockables.
                shouldAddBack = InventoryType.Item == cachedGift.Value.InvType
                    ? false
                    : !allUnlockables.ContainsKey(unlockable.id);
                break;
            case "ingame_currency":
                // Currency gifts add 30 to both the inventory and Conversion; an unrecognised id
                // is added as InventoryType.Null with the product from StoreLoader.GetForMoney.
                var currencyMapping = unlockable.id switch
                {
                    "currency_hearts" => (InventoryType.Heart, StoreLoader.HeartProduct),
                    "currency_star_bits" => (InventoryType.Stardust, StoreLoader.StarBitsProduct),
                    "currency_vivacious_vouchers" => (InventoryType.VivaciousVoucher, StoreLoader.VivaciousVoucherProduct),
                    "currency_nectar" => (InventoryType.Nectar, StoreLoader.NectarProduct),
                    _ => (InventoryType.Null, StoreLoader.GetForMoney())
                };

                DataManager.ChangeInventoryCurrency(currencyMapping.Item1, AddOrSubtractType.ADD, 30);
                Conversion.Instance.AddCurrency(currencyMapping.Item2, 30);
                break;
            case "bauble":
                // True only for a bauble the user does not already own.
                shouldAddBauble = !allUnlockables.ContainsKey(unlockable.id);
                break;
        }

        // Shown only for this single bauble id and hidden for every other gift.
        cardHandler.heartQueenPromoter.SetActive(unlockable.id == "bauble_heartqueen_01");

        // Toggling Dialogue panel
        if (!shouldAddBauble && !shouldAddBack) return;
        
        cardHandler.ToggleIdlePanelUI(false);
        cardHandler.RatePanel.SetActive(false);
    }

    public void EquipUnlockable()
    {
        var unlockable = (OfferUnlockable)cachedGift;

        switch (unlockable.Type?[..(unlockable.Type.Length - 2)] ?? "")
        {
            case "bauble":
                // Reads the last stored value before ToggleUnlockable runs, so the value from
                // before the change is the one written back below.
                string temp = GetStoredUnlockable("temp", "Bauble", "None");

                // The last argument flips the current state: an equipped bauble is unequipped and
                // an unequipped one is equipped. IsUnlockableEquipped also updates the button
                // sprites and text as it runs.
                UnlockablesController.ToggleUnlockable(cachedGift.Value.id, "Bauble", "Bauble", !IsUnlockableEquipped(unlockable.id), true);
                // Every None entry in the stored array is replaced with the value captured before
                // the toggle.
                PlayerPrefsX.SetStringArray("Account_Temp_Equipped_Bauble", ACTools.StringArrayValueReplace("None", temp, PlayerPrefsX.GetStringArray("Account_Temp_Equipped_Bauble", "None")));

                // The customization refresh is sent only while the inventory menu is showing.
                if (MenuController.menuOnAppearance == MenuController.MenuType.INVENTORY)
                {
                    CustomizationService.UpdateCustomization.TryDispatch();
                }
                break;
            case "BACK+":
                // Marks the pet's item controller as holding a back item and attaches it to the
                // current pet before the unlockable is toggled.
                var petItem = FindFirstObjectByType<PetController>().gameObject.GetComponentInChildren<ItemController>();
                petItem._itemTypeD = ItemController.ItemType.BACK;
                petItem.AttachItem(PetController.petOnAppearance.transform);

                UnlockablesController.ToggleUnlockable(cachedGift.Value.id, "BACK+", "Back");
                break;
        }
    }

    private void SetEquipButton(OfferUnlockable gift)
    {
        // Only bauble and BACK+ gifts can be equipped; a null Type counts as not equipable.
        bool isEquipable = (gift.Type?.StartsWith("bauble") ?? false) || (gift.Type?.StartsWith("BACK+") ?? false);
        equipButton.gameObject.SetActive(isEquipable);

        if (!isEquipable)
        {
            // Non-equipable gifts get navigation on the open button alone, and raycasts on this
            // object are turned back on at once instead of after the gamepad setup.
            SetupGamepadNavigation(false);

            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
            return;
        }

        StartCoroutine(C_SetupGamepad(2));
    }

    private bool IsUnlockableEquipped(string unlockableId)
    {
        bool isEquipped;
        // The bauble state is read from the edit panel's list entries, and the back state from the
        // pet's current back item. Both paths also set the equip button's sprite slots 1 and 3 and
        // its label.
        switch (cachedGift.Value.Type?[..(cachedGift.Value.Type.Length - 2)] ?? "")
        {
            case "bauble":
                // Uses the third child of the edit panel as the bauble list and scans its scroll
                // content for the entry whose unlockable id matches.
                GameObject baubleScrollView = FindFirstObjectByType<ItemController>().editPanelParent.transform.GetChild(2).gameObject;

                for (int i = 0; i < baubleScrollView.GetComponentInChildren<ScrollRect>().content.childCount; i++)
                {
                    var storeItemController = baubleScrollView.GetComponentInChildren<ScrollRect>().content.GetChild(i).GetComponent<StoreItemEditController>();
                    var itemData = storeItemController.itemData;

                    // List entries without item data are skipped.
                    if (itemData == null) continue;

                    if (itemData.unlockable.id != unlockableId) continue;

                    equipButtonSprites[1] = (Sprite)GetComponent<IconManager>().GetValue(itemData.spriteName, typeof(Sprite));
                    equipButtonSprites[3] = (Sprite)GetComponent<IconManager>().GetValue(itemData.spriteNameAlt, typeof(Sprite));
                    equipButtonText.text = LocalizationManager.Instance.GetString(storeItemController.UnEquipString);

                    // The entry's toggle state is the answer, and it is also copied onto the
                    // gift's data.
                    cachedFriendGiftUI.Data.isEquipped = storeItemController.unlockableContainer.isOn;
                    return storeItemController.unlockableContainer.isOn;
                }

                // No matching entry means the bauble is not in the list yet, so the default equip
                // icons are used and it counts as unequipped.
                equipButtonSprites[1] = ACTools.GetEquipIcon("Equip Items");
                equipButtonSprites[3] = ACTools.GetEquipIcon("Un-Equip Items");
                equipButtonText.text = LocalizationManager.Instance.GetString("Equip");

                cachedFriendGiftUI.Data.isEquipped = false;
                return false;

            case "BACK+":
                BackItemController backItemController = FindFirstObjectByType<ItemController>().backEditPanelItems[0].GetComponent<BackItemController>();
                // Compares the pet's back item with the backNum of the first entry in
                // backEditPanelItems.
                isEquipped = DataManager.CurrentPetData.BackItem == backItemController.backNum;

                equipButtonSprites[1] = backItemController.itemSprite;
                equipButtonSprites[3] = backItemController.unEquipItemSprite;
                equipButtonText.text = LocalizationManager.Instance.GetString(isEquipped ? backItemController.itemData.unequipString : "Equip");

                return isEquipped;
            default:
                return false;
        }
    }

    private string GetStoredUnlockable(string temp, string type, string replacement)
    {
        // The key is Account_, the title-cased prefix, _Equipped_ and the type; the title-cased
        // replacement is passed as the default. Only the last element of the array is returned.
        string[] stored = PlayerPrefsX.GetStringArray($"Account_{temp.ToTitleCase()}_Equipped_{type}", replacement.ToTitleCase());
        return stored[stored.Length - 1];
    }

    private void SetupGamepadNavigation(bool enable)
    {
        // Without a connected gamepad no objects are toggled and no navigation is built.
        if (Gamepad.current == null) return;

        if (!enable)
        {
            var toDisable = new List<GameObject>();
            toDisable.Add(closeGiftButton.gameObject);
            // The third child of the equip button's parent is passed to ToggleActive together with
            // the close button, and navigation is rebuilt around openGiftButton.
            toDisable.Add(equipButton.transform.parent.GetChild(2).gameObject);
            toDisable.ToggleActive();

            gamepadNavHelper.CloseGamepad();
            gamepadNavHelper.OpenGamepad(new Selectable[] { openGiftButton }, 0);

            return;
        }

        gamepadNavHelper.CloseGamepad();

        switch (cachedGift.Value.Type?[..(cachedGift.Value.Type.Length - 2)] ?? "")
        {
            case "bauble":
                // The two extra targets are the first two children of the rate panel's second
                // child's second child; index 2 in the array passed below is navButton2.
                var subPanel = cardHandler.RatePanel.transform.GetChild(1).GetChild(1);
                var navButton1 = subPanel.GetChild(0).GetComponent<GamepadNavButton>();
                var navButton2 = subPanel.GetChild(1).GetComponent<GamepadNavButton>();

                closeGiftButton.GetComponentInChildren<TMP_Text>().text = "Close";

                var toEnable = new List<GameObject>();
                toEnable.AddRange(cardHandler.gamepadCardObjects);

                Selectable[] gamepadSelectables = new Selectable[]
                {
                    closeGiftButton,
                    navButton1,
                    navButton2
                };

                toEnable.ToggleActive();
                gamepadNavHelper.OpenGamepad(gamepadSelectables, 2);
                break;
            case "BACK+":
                // The third target is added only when the gift has a quantity: Quantity 1 gives
                // close, equip and the equip button's third sibling, while Quantity 0 gives close
                // and equip only. Index 1 passed below is equipButton.
                int count = cachedGift.Value.Quantity > 0 ? 3 : 2;
                Selectable[] gamepadSelectables2 = new Selectable[count];
                gamepadSelectables2[0] = closeGiftButton;
                gamepadSelectables2[1] = equipButton;
                if (count > 2)
                {
                    gamepadSelectables2[2] = equipButton.transform.parent.GetChild(2).GetComponent<Selectable>();
                }

                var toEnable2 = new List<GameObject>();
                toEnable2.AddRange(cardHandler.gamepadCardObjects);

                toEnable2.ToggleActive();
                gamepadNavHelper.OpenGamepad(gamepadSelectables2, 1);
                break;
        }
    }

    private IEnumerator C_SetupGamepad(int index)
    {
        cardHandler.ToggleProgressBar(false);
        // The card content is shown for exactly one frame and then hidden again, and navigation is
        // built only after that frame.
        cardHandler.ToggleContent(true);

        yield return null;

        cardHandler.ToggleContent(false);
        canvasGroupsToDisable.ToggleCanvas();

        SetupGamepadNavigation(true);

        // Realtime half-second before the open button accepts input again, so it unlocks while
        // Time.timeScale is zero too.
        yield return new WaitForSecondsRealtime(0.5f);

        openGiftButton.interactable = true;
    }
}
