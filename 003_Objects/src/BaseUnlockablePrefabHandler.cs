/*
 * Drives one collectable tile in a collectables tab. Initialize takes the owning tab, shows the
 * tile, resets its image, and either shows the loading animation or the item's sprite, then may
 * replace that sprite with one from UnlockersGlobalManager. Whenever the tile is enabled,
 * CheckIfLocked sets the price and sale banners, decides locked or unlocked from purchases, the
 * drop pool, inventory counts and an enclosing bundle, and wires the favourite button. Favourite
 * toggles are written to FirebaseDBManager's inventory metadata and queued for sync. The static
 * dictionaries are shared by every tile and by other handlers.
 */
using I2.Loc;
using System.Collections.Generic;
using Newtonsoft.Json;
using Objects;
using Handlers.LobbyHandlers;
using Handlers.GameHandlers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseUnlockablePrefabHandler : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Shared by all instances and keyed by a name. Positions are read as x, y, z arrays by
    /// MapSkinPrefabHandler and as x, y by PetInfoPrefabHandler, so an entry needs at least as many
    /// values as its reader uses.
    /// </summary>
    public static Dictionary<string, float[]> UnlockablePositions = new Dictionary<string, float[]>();
    public static Dictionary<string, float[]> UnlockableSizes = new Dictionary<string, float[]>();
    /// <summary>
    /// One factor per key, applied to all three axes by its readers.
    /// </summary>
    public static Dictionary<string, float> UnlockableScales = new Dictionary<string, float>();
    public static Dictionary<string, float> UnlockableOffsets = new Dictionary<string, float>();

    /// <summary>
    /// Members are cast to int when passed to UnlockersGlobalManager and when building inventory
    /// keys, so inserting or reordering members changes those numbers. For example Cards is
    /// currently 7.
    /// </summary>
    public enum UnlockableType
    {
        None,
        Hats,
        Clothes,
        Eyes,
        Farts,
        Pets,
        Stingers,
        Cards,
        Banners,
        HatPirate,
        ClothesMerc,
        ClothesSeal,
        Hat,
        Goose,
        HAT,
        EYES,
        CLOTHES,
        HATS,
        NONE,
        CARDS,
        BANNERS,
        BODIES,
        SKIN,
        HEAD_TOP,
        HEAD_BOTTOM,
        ACCESORIES_HAT,
        ACCESORIES_FACE,
        ACCESORIES_FACE_COVERING,
        L_Body,
        L_Body_L,
        N,
        OZGP_Ornament,
        Goose_FightOrnament,
        Goose_NameOrnament,
        CustomCosmeticOrnament,
        JellyCrewOrnament,
        GenericOrnament,
        SuitFreeChange,
        Outfit,
        Icon,
        Banner,
        Bits,
        Emote,
        OutfitTop,
        HeadCostume,
        HairAccessory
    }

    [Separator("Unlockable Info", true)]
    public UnlockableInfo unlockableInfo;

    public CollectablesTabHandler currentTab;

    [Separator("Shop", true)] [Header("UI")]
    public Image image;
    public GameObject loadingAnim;
    public GameObject unlockNotification;
    public Toggle selectedToggle;

    [Header("Banners")]
    public Image onSaleBanner;
    public Image genericBanner;
    public TMPro.TextMeshProUGUI genericBannerText;
    public GameObject singularBotBanner;
    public TMPro.TextMeshProUGUI singularCostText;
    public GameObject dustBotBanner;
    public TMPro.TextMeshProUGUI dustCostText;
    public GameObject craftBotBanner;

    [Separator("Tier", true)] public Image border;

    [Separator("Lock", true)] public GameObject lockObject;
    public GameObject unlockedObject;

    [Separator("Favourite Button", true)]
    public Button favouriteButton;
    [SerializeField]
    private Image favouriteIcon;
    /// <summary>
    /// Supplies the two sprites the favourite icon swaps between.
    /// </summary>
    [SerializeField]
    private UnlockableUIData unlockableUIData;

    [Separator("Owned", true)] public GameObject ownedObject;

    [Separator("Gamepad", true)] public Image highlight;

    /// <summary>
    /// Re-runs the lock check every time the tile is shown, so changes made while it was hidden
    /// appear. Tiles with no lock object skip it.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (lockObject != null && gameObject.activeSelf)
        {
            CheckIfLocked();
        }
    }

    /// <summary>
    /// A uniqueName of "-1" marks an empty slot: it has no purchase notification and no favourite
    /// button.
    /// </summary>
    public virtual void Initialize(CollectablesTabHandler tab)
    {
        currentTab = tab;
        
        // Done first because activating an inactive tile runs OnEnable, and so CheckIfLocked,
        // before the image is set up below.
        SetActive(true);

        if (unlockableInfo.uniqueName != "-1")
        {
            SetBought();
        }
        else
        {
            if (unlockNotification != null)
            {
                unlockNotification.SetActive(false);
            }

            favouriteButton.gameObject.SetActive(false);
        }

        if (border != null) SetTier();

        // Clears any sprite left from earlier use so a reused tile never briefly shows another
        // item.
        image.preserveAspect = false;
        image.sprite = null;
        image.type = Image.Type.Simple;
        image.enabled = false;

        // Tiles without a loading animation stop here and never get the UnlockersGlobalManager
        // sprite below.
        if (loadingAnim == null) return;

        loadingAnim.SetActive(false);
        // Loading means there is no sprite yet, or a remote link is set whose download has not
        // finished.
        bool isLoading = unlockableInfo.sprite == null ||
            (!string.IsNullOrEmpty(unlockableInfo.remoteLink) && !unlockableInfo.isRemoteDone);
        if (isLoading)
        {
            loadingAnim.SetActive(true);
        }
        else
        {
            image.sprite = unlockableInfo.sprite;
            image.enabled = true;
        }

        // A sprite stored per item under uniqueName wins. Otherwise the per-type default is used,
        // with the type number passed as both arguments. previewMode 3 turns on preserveAspect,
        // and 2 tiles the sprite on the per-item path only.
        if (UnlockersGlobalManager.IsSpriteUnlocker(unlockableInfo.type))
        {
            UnlockableGlobalData globalData;
            Sprite sprite = UnlockersGlobalManager.GetSprite(unlockableInfo.uniqueName);

            if (!string.IsNullOrEmpty(unlockableInfo.uniqueName) && sprite != null)
            {
                globalData = UnlockersGlobalManager.GetSpriteUnlockerData(unlockableInfo.uniqueName, out _);

                image.preserveAspect = globalData.previewMode == 3;
                image.sprite = sprite;
                image.type = globalData.previewMode switch
                {
                    2 => Image.Type.Tiled,
                    _ => Image.Type.Simple
                };
                image.enabled = true;
            }
            else
            {
                var unlockableSprites = UnlockersGlobalManager.GetUnlockableDataSprite((int)unlockableInfo.type, (int)unlockableInfo.type);
                
                if (unlockableSprites != null)
                {
                    globalData = UnlockersGlobalManager.GetSpriteUnlockerData((int)unlockableInfo.type, (int)unlockableInfo.type);
                    
                    image.preserveAspect = globalData.previewMode == 3;
                    image.sprite = unlockableSprites;
                    image.enabled = true;
                }
            }
        }

        // Inactive tiles leave the animation as it is.
        if (!gameObject.activeInHierarchy) return;
        loadingAnim.SetActive(isLoading);
    }

    /// <summary>
    /// Returns true when the tile ends up locked.
    /// </summary>
    public virtual bool CheckIfLocked()
    {
        // priceType 0 hides the banner. 1 shows referencePrice only while
        // UnlockablePriceGemmaBordersState is on. 2 shows "NOB" only while IsSkullbrainActive.
        // Other values leave the banner untouched.
        switch (unlockableInfo.priceType)
        {
            case 0:
                if (genericBanner != null) genericBanner.gameObject.SetActive(false);
                break;

            case 1:
                if (genericBanner != null)
                {
                    if (!PlayerSettings.UnlockablePriceGemmaBordersState.Value)
                    {
                        genericBanner.gameObject.SetActive(false);
                        break;
                    }

                    genericBanner.gameObject.SetActive(true);
                    genericBannerText.text = unlockableInfo.referencePrice.ToString();
                }

                break;

            case 2:
                if (genericBanner != null)
                {
                    genericBanner.gameObject.SetActive(PlayerSettings.IsSkullbrainActive);
                    genericBannerText.text = PlayerSettings.IsSkullbrainActive ? "NOB" : "";
                }

                break;
        }

        // The sale banner starts from the same Gemma borders setting. It is also forced on when
        // any active discount with eligibleItemIdType 1 lists this item's displayName.
        if (onSaleBanner != null)
        {
            var showSaleBanner = PlayerSettings.UnlockablePriceGemmaBordersState.Value;
            
            for (int i = 0; i < ModifierManager.ActiveDiscounts.Count; i++)
            {
                var discount = ModifierManager.ActiveDiscounts[i];
                if (discount.eligibleItemIdType != 1) continue;
                
                if (discount.eligibleItems.Contains(unlockableInfo.displayName))
                {
                    showSaleBanner = true;
                    break;
                }
            }
            
            onSaleBanner.gameObject.SetActive(showSaleBanner);
        }

        if (lockObject == null) return false;

        PlayerSettings.UserPurchasedCosmetics.TryGetValue(unlockableInfo.uniqueName, out var isUnlocked);
        
        // Drop-weighted items take their banner text from the drop pool. The last pool entry whose
        // UniqueID matches wins, and the "Global/DropSource" translation is the default. Lock
        // state then depends only on the purchase record, and the favourite button is not touched.
        if (unlockableInfo.dropWeighting > 0)
        {
            string dropSource = LocalizationManager.GetTranslation("Global/DropSource");
            Managers.ServerSideManagers.Rewards.DropPoolItem[] itemPool = Managers.ServerSideManagers.Rewards.DropManager.GetItemPool();
            for (int i = 0; i < itemPool.Length; i++)
            {
                if (itemPool[i].UniqueID != unlockableInfo.uniqueName) continue;
                dropSource = itemPool[i].SourceDescription;
            }
            
            genericBannerText.text = LocalizationManager.GetTranslation(dropSource);

            loadingAnim.SetActive(false);

            lockObject.SetActive(!isUnlocked);
            unlockedObject.SetActive(isUnlocked);

            return !isUnlocked;
        }

        BundleInfoHandler bundleInfo = gameObject.GetComponentInParent<BundleInfoHandler>();

        // The conditional applies to the whole && chain. Not purchased, not inside a bundle that
        // rewards Unlockables, and present in playerInventory means locked only when the count is
        // 0 or less. Example: count 3 gives unlocked. Any other case is locked exactly when not
        // purchased, so a bundle reward item is locked until bought.
        bool unlockStatus = !isUnlocked && (bundleInfo == null || bundleInfo.reward != BundleInfo.RewardTypes.Unlockables) && FirebaseDBManager.playerInventory.TryGetValue(unlockableInfo.uniqueName, out var amount1) ? amount1 <= 0 : !isUnlocked;

        loadingAnim.SetActive(false);
        lockObject.SetActive(unlockStatus);
        unlockedObject.SetActive(!unlockStatus);
        
        bool isFavourited = FirebaseDBManager.playerInventoryMeta.TryGetValue(unlockableInfo.uniqueName, out var inventoryMeta) && inventoryMeta.fav;

        SetFavourite(isFavourited);
        // SetFavourite always shows the button, so this call must come after it to hide the button
        // again for locked tiles.
        EnableFavourite(!unlockStatus && !GameHandler.IsBitchLord);

        return unlockStatus;
    }

    public virtual bool IsLocked()
    {
        lockObject.SetActive(true);

        return true;
    }

    /// <summary>
    /// The notification is shown only when the inventory holds more than 0 of the item and its
    /// metadata has the InventoryNoc flag. An item missing from the inventory keeps it hidden.
    /// </summary>
    public virtual void SetBought()
    {
        if (unlockNotification != null)
        {
            unlockNotification.SetActive(
                FirebaseDBManager.playerInventory.TryGetValue(unlockableInfo.uniqueName, out var amount) && amount > 0 &&
                GameHandler.InventoryMetadataController.HasFlag(unlockableInfo.uniqueName, InventoryMetadataFlags.InventoryNoc));
        }
    }

    public void SetFavourite(bool isFavourited)
    {
        favouriteButton.gameObject.SetActive(true);

        var active = unlockableUIData.favouriteSprite;
        var inactive = unlockableUIData.unfavouriteSprite;

        if (favouriteIcon) favouriteIcon.sprite = isFavourited ? active : inactive;
    }

    public void EnableFavourite(bool isEnabled)
    {
        favouriteButton.gameObject.SetActive(isEnabled);

        // CheckIfLocked calls this each time the tile is enabled. Clearing first keeps one click
        // handler instead of one per enable.
        favouriteButton.onClick.RemoveAllListeners();
        favouriteButton.onClick.AddListener(() =>
        {
            var key = unlockableInfo.uniqueName;

            // The metadata dictionary and the item's entry are created on first toggle, so a
            // missing or null entry starts as not favourited.
            FirebaseDBManager.playerInventoryMeta ??= new Dictionary<string, FirebaseDBManager.playerDataInventoryMetaClass>();

            if (!FirebaseDBManager.playerInventoryMeta.TryGetValue(key, out var metaData) || metaData == null)
            {
                metaData = new FirebaseDBManager.playerDataInventoryMetaClass();
                FirebaseDBManager.playerInventoryMeta[key] = metaData;
            }
            
            metaData.fav = !metaData.fav;

            var active = unlockableUIData.favouriteSprite;
            var inactive = unlockableUIData.unfavouriteSprite;

            if (favouriteIcon) favouriteIcon.sprite = metaData.fav ? active : inactive;
            
            // With no lobby handle or favourites tab the handler returns here. The flag and icon
            // are already changed in memory, but the change is not marked or queued for sync.
            var setLoadoutAndQueueSync = GameHandler.LobbyHandle?.FavouriteCollectablesTab;
            if (setLoadoutAndQueueSync == null) return;
            
            setLoadoutAndQueueSync.Select();
            setLoadoutAndQueueSync.SetCollectables();
            
            FirebaseDBManager.SetInventorySyncChange(key);
            FirebaseDBManager.QueueSync();
        });
    }

    public void SetUnlockableNotification(bool enable)
    {
        if (unlockNotification == null) return;
        unlockNotification.SetActive(enable);
    }

    /// <summary>
    /// dropSource picks the border color. Values 3 and above 9 keep the initial color, the same as
    /// 0. The border stays visible only if isTierEnabled.
    /// </summary>
    public void SetTier()
    {
        border.gameObject.SetActive(true);

        var c = new Color32(184, 248, 149, 255);
        
        switch (unlockableInfo.dropSource)
        {
            case 0:
                c = new Color32(184, 248, 149, 255);
                break;

            case 1:
                c = new Color32(28, 74, 239, 255);
                break;

            case 2:
                c = new Color32(255, 255, 255, 255);
                break;

            case 4:
                c = new Color32(255, 255, 255, 255);
                break;

            case 5:
                c = new Color32(255, 255, 255, 255);
                break;

            case 6:
                c = new Color32(238, 205, 26, 255);
                break;

            case 7:
                c = new Color32(232, 0, 4, 255);
                break;

            case 8:
                c = new Color32(0, 255, 255, 255);
                break;

            case 9:
                c = new Color32(255, 0, 190, 255);
                break;
        }

        border.color = c;
        image.overrideSprite = null;

        border.gameObject.SetActive(unlockableInfo.isTierEnabled);
    }

    /// <summary>
    /// Resets the info for reuse. uniqueName and type are kept, and the shape arrays are zeroed in
    /// place so their lengths stay the same.
    /// </summary>
    public void ClearUnlockable()
    {
        unlockableInfo.databaseName = null;
        unlockableInfo.displayName = null;

        unlockableInfo.isStaffCollectable = false;

        unlockableInfo.sprite = null;
        unlockableInfo.remoteLink = null;
        unlockableInfo.isRemoteDone = false;

        unlockableInfo.ribbonType = 0;
        unlockableInfo.priceType = 0;

        unlockableInfo.referencePrice = 0;

        unlockableInfo.dropSource = 0;
        unlockableInfo.comesWithCurrency = false;

        for (int i = 0; i < unlockableInfo.companionShape.Length; i++)
            unlockableInfo.companionShape[i] = 0.0f;

        for (int i = 0; i < unlockableInfo.conjugalShape.Length; i++)
            unlockableInfo.conjugalShape[i] = 0.0f;

        unlockableInfo.exclude.Clear();
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Sets the toggle without notifying, so its value-changed listeners do not run on click.
        if (selectedToggle != null) selectedToggle.SetIsOnWithoutNotify(true);
    }
}
