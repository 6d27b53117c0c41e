/*
 * Shows a prize preview panel for a mystery offer. OpenPanel fills a row of prize cards from the
 * offer's preview prizes, pulls the highest-tier card out as the featured prize, and orders the
 * rest left to right by the number in their names. The featured prize drives the tier badge and,
 * for goose cosmetics, a hat model spawned into its visual container plus a goose model whose
 * holders and child objects are switched to match. SelectUnlockable later swaps text, badge and
 * hat for another prize, reusing featuredPrize's container, so OpenPanel must run first; card
 * names must start with digits, since they are parsed as numbers throughout.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Objects;
using Coffee.UIExtensions;
using Handlers.CharacterFunctionals.AnimationEventHandlers.Goose;
using Handlers.CommonHandlers.UIHandlers;
using HTooltip;
using UnityEngine;
using UnityEngine.UI;

public partial class MysteryItemPanelHandler : MonoBehaviour
{
    [Header("Prize Panel")]
    [SerializeField] private TMPro.TMP_Text machineName;
    [SerializeField] private GameObject gooseObj;
    [SerializeField] private TMPro.TMP_Text titleText;
    [SerializeField] private TMPro.TMP_Text descriptionText;
    [SerializeField] private Image tierImage;
    [SerializeField] private TMPro.TMP_Text tierText;
    [SerializeField] private GooseCosmeticUIHandler[] gooseUIs;
    [SerializeField] private GameObject[] gooseHolders;
    [SerializeField] private ClawMachinePrizeUI prizeUIPrefab;
    [SerializeField] private ScrollRect prizeScroll;
    [SerializeField] private RectTransform tieredContainer;

    [Header("Gamepad")]
    [SerializeField] private GamepadNavHelper gamepadNavHelper;

    /// <summary>
    /// Cards other than the featured one, kept in the order OrderPrizes leaves them.
    /// </summary>
    private List<ClawMachinePrizeUI> tieredPrizes = new List<ClawMachinePrizeUI>();
    /// <summary>
    /// Highest-tier card from the last OpenPanel; SelectUnlockable spawns hats into its visual
    /// container.
    /// </summary>
    private ClawMachinePrizeUI featuredPrize;

    public void OpenPanel(PlayerOffers offer)
    {
        if (tieredPrizes == null)
            tieredPrizes = new();

        tieredPrizes.Clear();
        this.gamepadNavHelper.ClearNav();

        // DestroyImmediate removes the child at once, so childCount drops on each pass; a deferred
        // Destroy would leave the loop spinning on the same child.
        while (tieredContainer.childCount > 0)
            DestroyImmediate(tieredContainer.GetChild(0).gameObject);

        this.machineName.SetText(ClawMachineGameManager.GetMachineName());
        this.titleText.SetText(offer.title.text);
        this.descriptionText.SetText(offer.description.text);

        // Populate our list of preview prize.
        foreach (var elInfo in offer.GetPreviewPrizes().OrderBy(x => x.itemTier))
        {
            // Cards are created in ascending itemTier order and all parented to tieredContainer,
            // including the one that is later featured.
            var prizeUI = Instantiate(prizeUIPrefab, tieredContainer);
            prizeUI.SetDetails(elInfo, ClawMachinePrizeUI.Mode.UNLOCK);

            tieredPrizes.Add(prizeUI);
        }

        // The tier index is the first character of the card's name read as a digit, minus one: a
        // name starting with "3" gives 2. A non-digit first character makes int.Parse throw.
        System.Func<ClawMachinePrizeUI, int> GetIndex = x => int.Parse(x.name[0].ToString()) - 1;

        // Select a top prize tier for the visual.
        var tierToShow = tieredPrizes
            .OrderBy(x => GetIndex(x))
            .Last();
        // Last after an ascending sort picks the highest index; with no preview prizes Last
        // throws, so the offer needs at least one.
        featuredPrize = tierToShow;
        // The featured card leaves the list but stays in tieredContainer, so after OrderPrizes
        // moves every other card to the front it ends up last in the row.
        tieredPrizes.Remove(tierToShow);
        tieredPrizes = tieredPrizes.OrderBy(x => x.name).ToList();

        OrderPrizes(ref this.tieredPrizes, tieredContainer);

        // The goose model shows only when the featured prize is a goose cosmetic.
        this.gooseObj.SetActive(tierToShow.GetInfo().itemType == "gooseCosmetic");
        
        // Setup tier badge.
        this.tierImage.sprite = tierToShow.GetInfo().GetTierSprite();
        // The badge text comes from the name digit, while the sprite above comes from the info:
        // index 2 reads GOLD, and anything past 3 reads NONE.
        this.tierText.SetText((GetIndex(tierToShow) switch {
            0 => PrizeTierType.BRONZE,
            1 => PrizeTierType.SILVER,
            2 => PrizeTierType.GOLD,
            3 => PrizeTierType.DIAMOND,
            _ => PrizeTierType.NONE
        }).GetString());

        // If prize is a cosmetic item... Populate visuals with information.
        if (this.gooseObj.activeSelf == true)
            EmptyParent(tierToShow.GetVisualContainer());

        this.gameObject.SetActive(true);

        // The panel is shown first, since activeInHierarchy also needs every parent active.
        if (this.gooseObj.activeInHierarchy == true)
        {
            // Resets the goose's child objects and outfit UIs before the hat for this prize is
            // added.
            this.ResetGooseCosmetics(tierToShow.GetInfo().itemType);

            // Enable toggle if cosmetics.
            if (tierToShow.GetInfo().itemType == "gooseCosmetic")
            {
                // The prefab path is built from the item id, e.g. id "CrownHat" loads
                // "Cosmetics/Gooses/Hat_CrownHat".
                GameObject hat = Instantiate(Resources.Load<GameObject>("Cosmetics/Gooses/Hat_" + tierToShow.GetInfo().itemId),
                    tierToShow.GetVisualContainer());
                // Unity names instances "<prefab>(Clone)"; splitting at '(' keeps the prefab name,
                // e.g. "Hat_CrownHat".
                hat.name = hat.name.Split('(')[0];
                
                // Convert mesh to UI elements.
                if (hat.TryGetComponent(out UIParticleAttractor attractor) == false)
                    attractor = hat.AddComponent<UIParticleAttractor>();
                
                attractor.DestroyAfterConversion();

                LocalCloudPlayerDataHandler.GooseState state = LocalCloudPlayerDataHandler.GooseState.Default;

                // On a failed parse, TryParse leaves state at the enum's zero value. Only a parsed
                // state other than Default picks a holder, with state value 1 mapping to holder 0.
                System.Enum.TryParse(tierToShow.GetInfo().itemId, out state);
                if (state != LocalCloudPlayerDataHandler.GooseState.Default)
                    this.SetGooseActive((int)state - 1);
            }
        }
    }

    /// <summary>
    /// Reorders both the list and the siblings: cards are taken largest name number first and each
    /// moved to the front, so the smallest ends up leftmost while the list ends up largest first.
    /// Names starting "1.", "3.", "2." give siblings 1, 2, 3 and list [3, 2, 1].
    /// </summary>
    private void OrderPrizes(ref List<ClawMachinePrizeUI> prizes, Transform container)
    {
        if (prizes == null || prizes.Count <= 0)
            return;
        
        // Order the prizes to start from the left (Index 0).
        var reversedPrizes = prizes.OrderByDescending(x => int.Parse(x.name.Split('.')[0])).ToList();
        prizes.Clear();
        while (reversedPrizes.Count > 0)
        {
            // reversedPrizes is already in descending order, so this re-sort always picks its
            // first element.
            var curPrize = reversedPrizes
                .OrderByDescending(x => int.Parse(x.name.Split('.')[0]))
                .First();
            
            reversedPrizes.Remove(curPrize);
            curPrize.transform.SetAsFirstSibling();

            prizes.Add(curPrize);
        }
        
        // Forces the layout to recompute now, so positions match the new sibling order within this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(container as RectTransform);
    }

    /// <summary>
    /// Waits a frame, then positions the scroll view around the middle card, and one frame later
    /// selects the first unlockable.
    /// </summary>
    IEnumerator FixScrollView()
    {
        yield return null;

        prizeScroll.content.anchoredPosition = new Vector2(0, prizeScroll.content.anchoredPosition.y);
        // index is the middle child. Odd counts use index + 0.5: 5 cards give 2.5 × 1/4 = 0.625.
        int index = prizeScroll.content.childCount / 2;

        if (prizeScroll.content.childCount % 2 == 0f)
        {
            // Even counts: 4 cards give index 2 and 2 × 1/3 ≈ 0.67; the content is then shifted by
            // half the content offset and the normalized position reset to 0.
            prizeScroll.horizontalNormalizedPosition = (float)index * (1 / (float)(prizeScroll.content.childCount - 1));

            prizeScroll.content.anchoredPosition -= new Vector2(prizeScroll.GetContentOffset().x / 2, 0);
            prizeScroll.horizontalNormalizedPosition = 0;
        }
        else
            prizeScroll.horizontalNormalizedPosition = (float)(index + 0.5f) * (1 / (float)(prizeScroll.content.childCount - 1));
        
        yield return null;

        this.SelectFirstUnlockable();
    }

    public void ClosePanel()
    {
        this.gamepadNavHelper.ClearNav();

        this.gooseObj.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public bool IsPanelOpen()
    {
        // activeInHierarchy is false whenever a parent is inactive, even if this object itself is
        // active.
        return this.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Picks the remaining card with the smallest name number, which is the leftmost one
    /// OrderPrizes placed; the featured card is not in the list and can't be chosen.
    /// </summary>
    void SelectFirstUnlockable()
    {
        if (this.tieredPrizes == null || this.tieredPrizes.Count <= 0)
            return;

        var firstEl = this.tieredPrizes
                .OrderBy(x => int.Parse(x.name.Split('.')[0]))
                .First();

        this.SelectUnlockable(firstEl.GetInfo());
    }

    /// <summary>
    /// Shows another prize in the panel's texts, badge and featured visual. Unlike OpenPanel, the
    /// tier here comes from itemTier rather than from a card name.
    /// </summary>
    public void SelectUnlockable(Objects.UnlockableInfo unlockable)
    {
        // Change title text.
        this.titleText.SetText(unlockable.name);
        this.descriptionText.SetText(unlockable.description);

        // Change tier text.
        var tier = (PrizeTierType)unlockable.itemTier;
        this.tierText.SetText(tier.GetString());
        this.tierImage.sprite = unlockable.GetTierSprite();

        this.gooseObj.SetActive(unlockable.itemType == "gooseCosmetic");

        // Clears the featured tier's visual before spawning the hat model into it; children with
        // UIHatAttributes are kept.
        if (this.gooseObj.activeSelf == true)
        {
            // Reset current and activate goose visual.
            EmptyParent(featuredPrize.GetVisualContainer());
            // prizeUIPrefab's own visual container is cleared as well, since a hat copy is spawned
            // there below.
            EmptyParent(prizeUIPrefab.GetVisualContainer());

            this.ResetGooseCosmetics(unlockable.itemType);

            // Enable toggle if cosmetics.
            if (unlockable.itemType == "gooseCosmetic")
            {
                // This instance keeps its "(Clone)" name and gets no UIParticleAttractor, unlike
                // the copy below, which is made only while other tier cards remain.
                GameObject hat = Instantiate(Resources.Load<GameObject>("Cosmetics/Gooses/Hat_" + unlockable.itemId),
                    featuredPrize.GetVisualContainer());
                
                // Load hat on prize UI panel.
                if (this.tieredPrizes.Count > 0)
                {
                    GameObject copyObj = Instantiate(Resources.Load<GameObject>("Cosmetics/Gooses/Hat_" + unlockable.itemId),
                        prizeUIPrefab.GetVisualContainer());
                    copyObj.name = copyObj.name.Split('(')[0];
                    
                    // Convert mesh to UI elements.
                    if (copyObj.TryGetComponent(out UIParticleAttractor attractor) == false)
                        attractor = copyObj.AddComponent<UIParticleAttractor>();
                    
                    attractor.DestroyAfterConversion();
                }
                
                LocalCloudPlayerDataHandler.GooseState state = LocalCloudPlayerDataHandler.GooseState.Default;

                // Uses the same state-to-holder mapping as OpenPanel.
                System.Enum.TryParse(unlockable.itemId, out state);
                if (state != LocalCloudPlayerDataHandler.GooseState.Default)
                    this.SetGooseActive((int)state - 1);
            }
        }

        // Change tooltip static text.
        LocalizedTooltipProperties.SetTooltip(titleText.GetComponent<HTooltipEvent>(), "NAME", $"\"{unlockable.name}\"");
        // The tooltip key follows the item type, e.g. "DESC_gooseCosmetic", with the quoted name
        // and the description as its arguments.
        LocalizedTooltipProperties.SetTooltip(descriptionText.GetComponent<HTooltipEvent>(), $"DESC_{unlockable.itemType}", new string[] {
            $"\"{unlockable.name}\"",
            unlockable.description
        });
    }

    /// <summary>
    /// The idle handler is disabled before the range check, so even an out-of-range index stops it;
    /// a valid index shows that holder alone.
    /// </summary>
    private void SetGooseActive(int index)
    {
        // Disable idle animation controller if any.
        if (this.gooseObj.GetComponent<GooseStateHandler>() != null)
            this.gooseObj.GetComponent<GooseStateHandler>().enabled = false;

        if (index < 0 || index >= this.gooseHolders.Length)
            return;

        foreach (var holder in this.gooseHolders)
            holder.SetActive(false);

        this.gooseHolders[index].SetActive(true);
    }

    // Help reset current visual and updates to default.
    void ResetGooseCosmetics(string currentType)
    {
        // Gooseman hat.
        this.ChangeCosmetics("gooseCosmetic", "GooseHatShip", 9, 10);

        // Sharp Shooter goggle.
        this.ChangeCosmetics("gooseCosmetic", "SharpShooterGoggle", 0, 3);

        // Bunny Ears headgear.
        this.ChangeCosmetics("gooseCosmetic", "BunnyEars", 4, 9);

        // Viking helmet.
        this.ChangeCosmetics("gooseCosmetic", "VikingHelm", 5, 6);

        // Crown hat.
        this.ChangeCosmetics("gooseCosmetic", "CrownHat", 3);

        // Crazy skull.
        this.ChangeCosmetics("gooseCosmetic", "CrazySkull", 4);

        // Random x2.
        this.ChangeCosmetics("gooseCosmetic", "RandomID01", 7);
        this.ChangeCosmetics("gooseCosmetic", "RandomID02", 8);

        // Goose outfits.
        this.ChangeCosmetics("gooseOutfit", "Goose03Outfit", 11);
        this.ChangeCosmetics("gooseOutfit", "Goose02Outfit", 12);
        // Each call rewrites the visibility of every child after the first, so the visibility left
        // is the one set by this last call. The earlier calls leave only the first child possibly
        // switched on, plus the gooseUI loads of the earlier outfit calls, which this one follows.
        this.ChangeCosmetics("gooseOutfit", "Goose01Outfit", 13);
    }

    /// <summary>
    /// Shows the goose children listed in exclusiveIndexes and hides every other child after the
    /// first; for outfits it also loads one item per goose UI. Types other than gooseCosmetic and
    /// gooseOutfit are ignored.
    /// </summary>
    private void ChangeCosmetics(string unlockableType, string unlockableId, params int[] exclusiveIndexes)
    {
        if (this.gooseObj is null || !unlockableType.Equals("gooseCosmetic") && !unlockableType.Equals("gooseOutfit"))
            return;

        var children = this.gooseObj.transform.GetChildren();
        // The first child is only ever switched on here, never off: it is turned on unless the
        // list holds 0 or the Default state's value.
        if (exclusiveIndexes.Contains(0) == false && exclusiveIndexes.Contains((int)LocalCloudPlayerDataHandler.GooseState.Default) == false)
            children[0].gameObject.SetActive(true);
        
        foreach (var child in children)
        {
            if (child.gameObject.GetInstanceID() == children[0].gameObject.GetInstanceID())
                continue;
                
            // A child's index is its name up to the first '_', with the first nine characters
            // dropped and the rest passed to ToInteger: "Cosmetics11_Hat" gives "11". That segment
            // needs at least nine characters, or the range throws.
            child.gameObject.SetActive(exclusiveIndexes.Contains(child.gameObject.name.Split('_')[0][9..].ToInteger()));
        }

        // Cosmetic types stop here; outfits go on to load ids suffixed with each UI's position,
        // e.g. "Goose02Outfit_0" and "Goose02Outfit_1".
        if (unlockableType == "gooseCosmetic")
            return;

        for (int i = 0; i < this.gooseUIs.Length; i++)
            this.gooseUIs[i].LoadCosmeticItem(unlockableType, $"{unlockableId}_{i}");
    }

    /// <summary>
    /// Destroys every child at once, except those carrying UIHatAttributes.
    /// </summary>
    private void EmptyParent(Transform container)
    {
        var children = container.transform.GetChildren();
        foreach (var child in children)
        {
            if (child.GetComponent<UIHatAttributes>() != null)
                continue;

            DestroyImmediate(child.gameObject);
        }
    }

    /// <summary>
    /// Waits one frame before focusing the first element or clearing navigation.
    /// </summary>
    IEnumerator SetupGamepadNav(bool setup)
    {
        yield return null;

        if (setup == true)
            this.gamepadNavHelper.FocusToFirst();
        else
            this.gamepadNavHelper.ClearNav();
    }
}
