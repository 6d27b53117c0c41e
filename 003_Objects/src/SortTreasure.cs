/*
 * A treasure-sorting task panel. The player drags coins, gems, jewellery and, optionally,
 * wildcards one at a time. While something is held, Update checks each enabled treasure image in
 * every group against that group's container trigger. A match is moved into the container,
 * retagged and counted, and the chest opens when the count reaches the total. Awake builds four
 * parallel groups, indexed alike across images, sprite arrays, container triggers and container
 * parents. With wildcards, each wildcard slot is given one of the three types. An image's tag
 * string drives both its sprite choice and sorting. Coins also credit the numbers shown on their
 * children to the economy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SortTreasure : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
    /// <summary>
    /// When false, the wildcard group is empty and wildcard slots count toward neither the total
    /// nor the position table.
    /// </summary>
    [SerializeField] private bool usingWildcards;
    [SerializeField] private Image[] coinPlaces;
    [SerializeField] private Image[] gemPlaces;
    [SerializeField] private Image[] jeweleryPlaces;
    [SerializeField] private Image[] wildcardPlaces;
    [SerializeField] private Sprite[] coinSprites;
    [SerializeField] private Sprite[] gemSprites;
    [SerializeField] private Sprite[] jewelerySprites;
    [SerializeField] private Sprite[] wildcardSprites;
    /// <summary>
    /// Indexed by group: 0 coins, 1 gems, 2 jewellery, 3 wildcards. The same holds for
    /// containerTreasureParents.
    /// </summary>
    [SerializeField] private RectTransform[] containerTriggers;
    [SerializeField] private Transform[] containerTreasureParents;
    [SerializeField] private Transform treasureParent;
    [SerializeField] private SfxGroup sfx;
    /// <summary>
    /// Start positions keyed by image; OnEnable restores them, and Update clamps and tilts the held
    /// treasure around them.
    /// </summary>
    private Dictionary<Image, Vector3> treasureLocalPositions;
    private DraggableItem treasureItem;
    private int totalActiveTreasure;
    private int sortedTreasure;
    private Transform heldTreasure;
    private int heldTreasureType;
    private Image[][] treasureGroups;
    private Sprite[][] treasureSpriteGroups;
    private const int ACHIEVEMENT_ID = 100080254;
    /// <summary>
    /// Marks which of the three wildcard types has been assigned at least once during
    /// CreateTreasureGroups.
    /// </summary>
    private bool[] wildCardSortedTypes;

    protected override void Awake()
    {
        base.Awake();
        // Runs before the groups exist, so it works only from the serialized images and their
        // current tags.
        LockHiddenTreasures();
        CreateTreasureGroups();
    }

    private void CreateTreasureGroups()
    {
        wildCardSortedTypes = new bool[]
            { false, false, false };
        var allTreasureCount = coinPlaces.Length + gemPlaces.Length + jeweleryPlaces.Length +
                               (usingWildcards ? wildcardPlaces.Length : 0);
        var allTreasure = new Image[allTreasureCount];
        // Type names indexed by wildcardSortType 0, 1 and 2. They are also the tags compared in
        // OnEnable and Update.
        var wildcardSortedTypeStrings = new[] { "Coin", "Gems", "Jewelery" };
        if (usingWildcards)
        {
            int i = 0;
            while (i < 3)
            {
                // randImage is just selecting which wildcard slot we are using, wildcreadPlaces represents the wildcard places on the chest
                var randImage = Random.Range(0, wildcardPlaces.Length);
                int coinsPickedCount = 0, gemsPickedCount = 0, jeweleryPickedCount = 0;
                // Counts the current type of every wildcard slot, including the one about to
                // change; wildcardSortType must be 0 to 2 to index the names.
                for (int j = 0; j < wildcardPlaces.Length; j++)
                {
                    // Check if the chosen id(wildcardSortType) for the wild card slot is coin 
                    if (wildcardSortedTypeStrings[wildcardPlaces[j].GetComponentInChildren<SortTreasureWildcard>()
                            .wildcardSortType] == "Coin")
                    {
                        //Keeps track of how many wild card slots have the coins type
                        coinsPickedCount++;
                    }
                    // Check if the chosen id(wildcardSortType) for the wild card slot is gems
                    else if (wildcardSortedTypeStrings[wildcardPlaces[j].GetComponentInChildren<SortTreasureWildcard>()
                                 .wildcardSortType] == "Gems")
                    {
                        //Keeps track of how many wild card slots have the gems type
                        gemsPickedCount++;
                    }
                    else
                    {
                        //Keeps track of how many wild card slots have the jewelry type
                        jeweleryPickedCount++;
                    }
                }

                // Determine what new id to give the currently selected wild card slot depending on how many wild slots already have been selected
                if (coinsPickedCount == 0)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 0;
                }
                else if (gemsPickedCount == 0)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 1;
                }
                else if (jeweleryPickedCount == 0)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 2;
                }
                else if (coinsPickedCount == 1 && gemsPickedCount == 1)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 2;
                }
                else if (gemsPickedCount == 1 && jeweleryPickedCount == 1)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 0;
                }
                else if (coinsPickedCount == 1 && jeweleryPickedCount == 1)
                {
                    wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType = 1;
                }

                // The first time each type is assigned, its flag is set and i is stepped back. So
                // the loop runs three passes beyond the first assignment of every distinct type.
                i++;

                // 0 = coin
                // 1 = gem
                // 2 = jewelery

                // if the chosen wild card type of this slot is currently coin
                if (wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType == 0)
                {
                    if (!wildCardSortedTypes[0])
                    {
                        wildCardSortedTypes[0] = true;
                        i--;
                    }
                }
                else if (wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType == 1)
                {
                    if (!wildCardSortedTypes[1])
                    {
                        wildCardSortedTypes[1] = true;
                        i--;
                    }
                }
                else if (wildcardPlaces[randImage].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType == 2)
                {
                    if (!wildCardSortedTypes[2])
                    {
                        wildCardSortedTypes[2] = true;
                        i--;
                    }
                }
            }
        }
        


        treasureGroups = new[]
            { coinPlaces, gemPlaces, jeweleryPlaces, usingWildcards ? wildcardPlaces.ToArray() : new Image[] { } };
        int idx = 0;
        for (var group = 0; group < treasureGroups.Length; ++group)
        {
            for (var index = 0; index < treasureGroups[group].Length; ++index)
            {
                // Groups 0 to 2 are tagged with their own type name. The last group is tagged by
                // each wildcard slot's assigned type, read through wildcardPlaces at the same
                // index.
                treasureGroups[group][index].tag = group < treasureGroups.Length - 1
                    ? wildcardSortedTypeStrings[group]
                    : wildcardSortedTypeStrings[
                        wildcardPlaces[index].GetComponentInChildren<SortTreasureWildcard>().wildcardSortType];
                allTreasure[idx] = treasureGroups[group][index];
                idx++;
            }
        }

        treasureSpriteGroups = new[]
            { coinSprites, gemSprites, jewelerySprites, usingWildcards ? wildcardSprites : new Sprite[] { } };
        // Dictionary.Add throws on a duplicate key, so an image may appear in only one group.
        treasureLocalPositions = new Dictionary<Image, Vector3>();

        foreach (var treasure in allTreasure)
            treasureLocalPositions.Add(treasure, treasure.rectTransform.localPosition);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        LockHiddenTreasures();
        treasureItem = null;
        sortedTreasure = 0;
        // Counts every slot, not only the enabled images; Update stops and the chest opens when
        // sortedTreasure reaches this number.
        totalActiveTreasure = coinPlaces.Length + gemPlaces.Length + jeweleryPlaces.Length +
                              (usingWildcards ? wildcardPlaces.Length : 0);
        heldTreasure = null;
        var wildcardSortedTypeStrings = new[] { "Coin", "Gems", "Jewelery" };

        foreach (var kvp in treasureLocalPositions)
        {
            //Just a treasure
            if (!kvp.Key.CompareTag("Untagged"))
            {
                // The tag selects the sprite group. For example, "Gems" gives index 1 and picks
                // from gemSprites, between the flavour bounds on the image's SortTreasureTreasure.
                kvp.Key.sprite = treasureSpriteGroups[Array.IndexOf(wildcardSortedTypeStrings, kvp.Key.tag)]
                    [Random.Range(kvp.Key.GetComponent<SortTreasureTreasure>().treasureSpriteFlavorA,
                        kvp.Key.GetComponent<SortTreasureTreasure>().treasureSpriteFlavorB)];
                kvp.Key.SetNativeSize();
                kvp.Key.rectTransform.pivot = new Vector2(0.5f, 0.5f);
                // Moves a treasure sorted in an earlier opening back out of its container, at its
                // start position with a fresh tilt of up to 20 degrees either way.
                kvp.Key.transform.SetParent(treasureParent);
                kvp.Key.rectTransform.localPosition = kvp.Value;
                kvp.Key.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-20.0f, 20.0f));
                kvp.Key.raycastTarget = false;
                // Images start hidden and cannot be clicked, so something else must enable them
                // before they can be picked up.
                kvp.Key.GetComponent<Image>().enabled = false;
                kvp.Key.GetComponent<SortTreasureTreasure>().treasureYMax = UnityEngine.Random.Range(150f, 200f);
            }
            else
            {
                // Untagged slots are cleared: no sprite, hidden, not clickable, and not rotated.
                kvp.Key.tag = "Untagged";
                kvp.Key.GetComponent<Image>().enabled = false;
                kvp.Key.raycastTarget = false;
                kvp.Key.sprite = null;
                kvp.Key.rectTransform.localPosition = kvp.Value;
                kvp.Key.rectTransform.rotation = Quaternion.identity;
            }
        }
    }

    private void OnDisable()
    {
        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.RemoveGamepadCursorListener(this);
    }

    private void Update()
    {
        // Nothing more is checked once every treasure is sorted.
        if (sortedTreasure >= totalActiveTreasure)
            return;

        if (heldTreasure != null)
        {
            var delta = Time.deltaTime;
            for (var index = 0; index < treasureGroups.Length; ++index)
            {
                var treasures = treasureGroups[index];
                foreach (var treasure in treasures)
                {
                    if (!treasure.enabled) continue;

                    // Each checked treasure is set to 95% scale, and the held one is moved under
                    // the camera's resizable rect, on every pass through the loop.
                    treasure.transform.localScale = Vector3.one * 0.95f;
                    heldTreasure.SetParent(CameraSystem.Instance.ResizableRectTransform);
                    var containTriggers = containerTriggers[index];
                    // A treasure sorts when its world position lies in its own group's container
                    // rectangle and its tag does not already contain the held item's Tag.
                    if (RectTransformUtility.RectangleContainsScreenPoint(containTriggers, treasure.transform.position,
                            CameraSystem.Instance.Camera) && !treasure.tag.Contains(treasureItem.Tag))
                    {
                        if (usingWildcards)
                        {
                            // With wildcards in use, a held item whose Tag is one of the three
                            // type names is never sorted here.
                            if (treasureItem.Tag == "Coin" ||
                                treasureItem.Tag == "Gems" ||
                                treasureItem.Tag == "Jewelery")
                                continue;
                        }

                        treasure.transform.SetParent(containerTreasureParents[index]);
                        treasure.transform.SetAsFirstSibling();
                        var rt = treasure.rectTransform;
                        rt.localScale = Vector3.one * 0.5f;

                        treasure.tag = treasureItem.Tag;
                        heldTreasure.tag = treasureItem.Tag;
                        if (treasureItem.Tag == "Coin")
                        {
                            // sortedTreasure is counted before the increment below, so a coin
                            // sorted eighth adds one extra step to the achievement.
                            if (sortedTreasure == 7)
                                AchievementManager.IncrementAchievement(ACHIEVEMENT_ID, 1);

                            // Grows this group's sprite array by the held treasure's child count,
                            // as done for coins.
                            Array.Resize(ref treasureSpriteGroups[index],
                                treasureSpriteGroups[index].Length + heldTreasure.childCount);
                            for (int childindex = 0; childindex < heldTreasure.childCount; childindex++)
                            {
                                TextMeshProUGUI txt = heldTreasure.GetChild(childindex)
                                    .GetChild(0).GetComponent<TextMeshProUGUI>();
                                if (txt != null)
                                {
                                    // Each child's first child may hold a text number; Int32.Parse
                                    // turns it into the coin amount credited to EconomyManager.
                                    int coinValue = Int32.Parse(txt.text);
                                    EconomyManager.AddCoins(coinValue);
                                }

                                heldTreasure.GetChild(childindex).transform.SetParent(rt);
                                heldTreasure.GetChild(childindex).localPosition = new Vector3(0, childindex * 40);
                            }

                            if (heldTreasure.childCount > 0)
                                heldTreasure.GetChild(0).gameObject.SetActive(true);
                        }

                        sfx.Play();

                        AchievementManager.IncrementAchievement(ACHIEVEMENT_ID, 1);

                        // Releasing here clears treasureItem, which is why the branch above reads
                        // treasureItem.Tag before this call.
                        ReleaseTreasure();

                        rt.sizeDelta = new Vector2(rt.sizeDelta.x * 0.9f, rt.sizeDelta.y * 0.9f);

                        ++sortedTreasure;

                        // Stacks sorted treasures 35 units apart. Groups 0 and 1 use the running
                        // count, and gems shift 20 units left. Other groups subtract half the
                        // total. For example, with 12 treasures, the third sort lands at y = -15
                        // in group 0, and at y = -120 + 35 × (3 − 6) = -225 in group 2.
                        rt.localPosition = new Vector3(
                            index == 1 ? -20 : 0,
                            -120 + 35 * (index <= 1 ? sortedTreasure : sortedTreasure - totalActiveTreasure / 2));

                        // The chest opens through the base panel's command once the count reaches
                        // totalActiveTreasure.
                        if (sortedTreasure >= totalActiveTreasure)
                            RequestCommandLocalPlayer(new LobbyCommands.OpenChest { Success = true });
                        // Only one treasure is sorted per frame.
                        return;
                    }
                }
            }

            // The held treasure's offset from the first container's parent, added to its start
            // position and scaled by 0.9, gives the target position newPos.
            Vector3 heldPos =
                heldTreasure.position - containerTreasureParents[0].position;
            Vector3 newPos = (treasureLocalPositions[treasureItem.Image] + heldPos) * 0.9f;

            // Tilt is 20 × (1/max(a², floor) + 1/max(b², floor)) × scale, where a and b are the
            // distances from the start position. On touch devices the distances are doubled, the
            // floor is 0.05 and the scale is 0.8; otherwise they are not doubled, the floor is 0.5
            // and the scale is 0.6. For example, without touch, at the start position this gives
            // 20 × (2 + 2) × 0.6 = 48 degrees, and the tilt fades toward zero farther away.
            treasureItem.Image.transform.localRotation = Quaternion.Slerp(
                treasureItem.Image.transform.localRotation,
                Quaternion.Euler(0, 0,
                    20 * (TouchScreenKeyboard.isSupported
                        ? (1 /
                           Mathf.Max(
                               Mathf.Pow(
                                   -2f * (Mathf.Abs(newPos.x) - treasureLocalPositions[treasureItem.Image].x), 2f),
                               0.05f) +
                           1 / Mathf.Max(Mathf.Pow(
                               -2f * (newPos.y - treasureLocalPositions[treasureItem.Image].y),
                               2f), 0.05f)) * 0.8f
                        : (1 /
                           Mathf.Max(
                               Mathf.Pow(
                                   -1f * (newPos.x - treasureLocalPositions[treasureItem.Image].x), 2f),
                               0.5f) +
                           1 / Mathf.Max(
                               Mathf.Pow(
                                   -1f * (newPos.y - treasureLocalPositions[treasureItem.Image].y),
                                   2f), 0.5f)) * 0.6f)), 1000 * delta);
            heldTreasure.localPosition = newPos;
            // The held treasure may move at most 80 units either way in x, and from 100 below to
            // 80 above its start in y.
            heldTreasure.localPosition = new Vector3(
                Mathf.Clamp(heldTreasure.localPosition.x, treasureLocalPositions[treasureItem.Image].x - 80,
                    treasureLocalPositions[treasureItem.Image].x + 80),
                Mathf.Clamp(heldTreasure.localPosition.y,
                    treasureLocalPositions[treasureItem.Image].y - 100,
                    treasureLocalPositions[treasureItem.Image].y + 80)
            );
        }
    }

    #region Interactions

    public void PickupTreasure(Image treasure)
    {
        if (!canDrag) return;
        //Initialise Sound Manager
        if (MasterGameAudioManager._.levelMusics[1].isPlaying == false)
        {
            MasterGameAudioManager._.Setup();
        }

        // The drag item gets an empty release callback, so ReleaseTreasure does the clean-up
        // itself.
        treasureItem = PrepareItem(treasure.rectTransform, _ => { }, sfx);

        // The drag starts from the treasure's current screen position, so it does not jump to the
        // pointer.
        treasureItem.BeginDrag(RectTransformUtility.WorldToScreenPoint(CameraSystem.Instance.Camera,
            treasureItem.transform.position));
        heldTreasure = treasure.rectTransform;

        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.AddGamepadCursorListener(this);
    }

    public void ReleaseTreasure()
    {
        if (treasureItem != null)
            treasureItem.EndDrag();
        treasureItem = null;
        heldTreasure = null;

        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.RemoveGamepadCursorListener(this);
    }

    #endregion

    private void LockHiddenTreasures()
    {
        // Returns as soon as any coin image is enabled and tagged. Otherwise every treasure in all
        // four groups stops receiving raycasts and cannot be picked up.
        if (coinPlaces.Any(treasure => treasure.enabled && !treasure.CompareTag("Untagged"))) return;
        foreach (var treasure in coinPlaces)
            treasure.raycastTarget = false;
        foreach (var treasure in gemPlaces)
            treasure.raycastTarget = false;
        foreach (var treasure in jeweleryPlaces)
            treasure.raycastTarget = false;
        foreach (var treasure in wildcardPlaces)
            treasure.raycastTarget = false;
    }

    #region IGamepadCursor

    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        // When the panel itself is closing, the held treasure is not released here.
        if (!closingPanel)
            ReleaseTreasure();
    }

    #endregion
}
