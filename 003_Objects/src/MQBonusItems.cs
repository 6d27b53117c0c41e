/*
 * Shows bonus item images at random spots inside two spawn ranges while the master's state is
 * Play, and hands each one to the player when the player's collider touches it. An item is free
 * for reuse whenever its image GameObject is inactive, and `activeBonusItems` holds the ones that
 * can be picked up. A pickup raises the Pickup event with the item's current sprite and then hides
 * the item. In any state other than Play, every item is hidden each fixed step. One coroutine
 * cycles the idle sprites and is restarted whenever an item spawns.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class MQBonusItems : MonoBehaviour
{
    [HeaderAttribute("References")]
    [SerializeField] private Prefabs.UI.Task_Panels.Arcade.MadQuacks.MadQuacks_IO master;
    /// <summary>
    /// This is the pool of items; spawning takes the first one whose image is inactive.
    /// </summary>
    [SerializeField] private BonusItem[] bonusItems;
    [SerializeField] private Transform player;
    [HeaderAttribute("Values")]
    [SerializeField] private uint framesBetweenSpriteAnimation;
    [SerializeField] private Prefabs.UI.Task_Panels.Arcade.MadQuacks.MQRange spawnAreaX, spawnAreaY;

    private MQBonusItemEvent onMQBonusItemEvent;
    public event MQBonusItemEvent OnMQBonusItemEvent
    {
        add
        {
            // A handler already in the invocation list is not added again, so subscribing twice
            // still gives one call per event.
            if (onMQBonusItemEvent == null || !((System.Delegate)onMQBonusItemEvent).GetInvocationList().Contains(value))
                onMQBonusItemEvent = (MQBonusItemEvent)System.Delegate.Combine(onMQBonusItemEvent, value);
        }

        remove
        {
            // Only a handler that is present is removed, so removing an unknown handler leaves the
            // delegate unchanged.
            if (onMQBonusItemEvent != null && ((System.Delegate)onMQBonusItemEvent).GetInvocationList().Contains(value))
                onMQBonusItemEvent = (MQBonusItemEvent)System.Delegate.Remove(onMQBonusItemEvent, value);
        }
    }

    /// <summary>
    /// Counts the fixed steps since the last spawn attempt and is reset after each attempt.
    /// </summary>
    private uint currentFramesCount;
    /// <summary>
    /// Holds struct copies, but they refer to the same Image and Collider2D as the pool entries.
    /// </summary>
    private List<BonusItem> activeBonusItems;
    private Coroutine SpriteIdleAnimationCO;
    /// <summary>
    /// Each sprite is held for 5 fixed steps, so an item with 4 sprites takes 20 steps to cycle
    /// through them.
    /// </summary>
    private const int BONUS_ITEM_SPRITE_IDLE_ANIMATION_FRAMES = 5;

    [System.Serializable]
    private struct BonusItem
    {
        public Image image;
        public Sprite[] sprites;
        public Collider2D collider;
    }

    public enum MQTBonusItemEvents
    {
        Pickup,
    }

    public delegate void MQBonusItemEvent(MQTBonusItemEvents bonusItemEvent, Sprite itemSprite);

    private void Awake()
    {
        // Every item starts hidden, so all of them are free for the first spawn.
        foreach (var item in bonusItems) item.image.gameObject.Deactivate();
        activeBonusItems = new List<BonusItem>();
        SpriteIdleAnimationCO = StartCoroutine(RunSpriteIdleAnimation());
    }

    private void OnEnable()
    {
        // The subscription lasts only while this component is enabled.
        master.OnMQEvent += OnMQEvent;
    }

    private void OnDisable()
    {
        master.OnMQEvent -= OnMQEvent;
    }

    private void FixedUpdate()
    {
        if (master.CurrentMQState == Prefabs.UI.Task_Panels.Arcade.MadQuacks.MQMasterController.MQStateEvents.Play)
        {
            //Generate a spot to place item
            while (framesBetweenSpriteAnimation <= ++currentFramesCount)
            {
                // A struct cannot be null, so `canFind` records whether a free item was found.
                BonusItem thisBonusItem = default; bool canFind = false;
                foreach (var item in bonusItems)
                {
                    if (!item.image.gameObject.activeSelf)
                    {
                        thisBonusItem = item;
                        canFind = true;
                        break;
                    }
                }
                if (canFind)
                {
                    // The collision check runs only after a successful placement, so an item
                    // placed on the player is picked up in the same step.
                    if (GenerateSpawnPositionForItem(thisBonusItem))
                    {
                        CheckForPlayerCollision();
                    }
                }
                currentFramesCount = 0;
            }

            //Update collision
            CheckForPlayerCollision();
        }
        //Clear out all items
        else
        {
            // This runs on every fixed step outside Play, so items never stay visible between
            // rounds.
            OnReset();
        }
    }

    private void OnReset()
    {
        activeBonusItems.Clear();
        foreach (var item in bonusItems) item.image.gameObject.Deactivate();
    }

    private void CheckForPlayerCollision()
    {
        if (activeBonusItems.Count != 0)
        {
            for (int i = 0; i < activeBonusItems.Count; ++i)
            {
                // An item with no collider can never be picked up.
                if (activeBonusItems[i].collider != null && activeBonusItems[i].collider.IsTouching(player.GetComponent<Collider2D>()))
                {
                    // The sprite sent is whichever idle frame the item shows at that moment.
                    if (onMQBonusItemEvent != null) onMQBonusItemEvent(MQTBonusItemEvents.Pickup, activeBonusItems[i].image.sprite);
                    activeBonusItems[i].image.gameObject.Deactivate();
                    activeBonusItems.RemoveAt(i);
                    if (activeBonusItems.Count == 0) break;
                }
            }
        }
    }

    private void UpdateSpriteIdleTimer()
    {
        // The restart begins the idle cycle again from the first item's first frame.
        if (SpriteIdleAnimationCO != null)
        {
            StopCoroutine(SpriteIdleAnimationCO);
            SpriteIdleAnimationCO = StartCoroutine(RunSpriteIdleAnimation());
        }
    }

    private IEnumerator RunSpriteIdleAnimation()
    {
        // Items animate one after another, not together. Two items with 4 sprites each take 40
        // fixed steps per full round.
        foreach (var thisItem in bonusItems)
        {
            for(int i = 0; i < (thisItem.sprites.Length * BONUS_ITEM_SPRITE_IDLE_ANIMATION_FRAMES); ++i)
            {
                // Entering the Reset state stops the cycle until the next spawn restarts it
                // through `UpdateSpriteIdleTimer`.
                if (master.CurrentMQState == Prefabs.UI.Task_Panels.Arcade.MadQuacks.MQMasterController.MQStateEvents.Reset)
                {
                    yield break;
                }
                thisItem.image.sprite = thisItem.sprites[i / BONUS_ITEM_SPRITE_IDLE_ANIMATION_FRAMES];
                yield return new WaitForFixedUpdate();
            }
        }

        // The coroutine restarts itself, so the cycle loops endlessly and the stored reference
        // always points to the current run.
        SpriteIdleAnimationCO = StartCoroutine(RunSpriteIdleAnimation());
    }

    private bool GenerateSpawnPositionForItem(BonusItem thisItem)
    {
        // The new item is treated as 125 by 125, whatever its actual rect size is.
        var childSize = new Vector2(125, 125);
        //Generate a spot within validation based on current childSize
        float generatedX = (float)System.Convert.ToDouble(GameMath.GetRandomWithinRange((int)spawnAreaX.Min, (int)spawnAreaX.Max));
        float generatedY = (float)System.Convert.ToDouble(GameMath.GetRandomWithinRange((int)spawnAreaY.Min, (int)spawnAreaY.Max));

        Vector2 newPos = new Vector2(generatedX, generatedY);
        // The rect is centred on the chosen position, matching how `otherRect` is built from
        // `localPosition`.
        Rect newRect = new Rect(newPos.x - childSize.x / 2, newPos.y - childSize.y / 2, childSize.x, childSize.y);

        for (int i = 0; i < bonusItems.Length; ++i)
        {
            var item = bonusItems[i];
            // Only visible items can block the spot; the item being placed is skipped below.
            if(item.image.gameObject.activeSelf)
            {
                Rect otherRect = new Rect(((RectTransform)item.image.transform).localPosition.x - ((RectTransform)item.image.transform).rect.width / 2, ((RectTransform)item.image.transform).localPosition.y - ((RectTransform)item.image.transform).rect.height / 2, ((RectTransform)item.image.transform).rect.width, ((RectTransform)item.image.transform).rect.height);
                //Skip any immediate clashes
                if (item.image == thisItem.image)
                    continue;
                // On overlap, the position is pushed away by one width or height of the item it
                // hit.
                if (newRect.Overlaps(otherRect))
                {
                    // When X allows negatives, the push goes right only in the upper-right
                    // quadrant. For example, (10,-5) against a width of 125 moves x to -115.
                    if(spawnAreaX.Min < 0)
                    {
                        if (newPos.x >= 0 && newPos.y >= 0)
                            newPos.x += otherRect.width;
                        else
                            newPos.x -= otherRect.width;
                    }
                    else if (spawnAreaY.Min < 0)
                    {
                        if (newPos.x >= 0 && newPos.y >= 0)
                            newPos.y += otherRect.height;
                        else
                            newPos.y -= otherRect.height;
                    }
                    else //Both values are above 0, we can recalculate the bound for influent and pick a value from outside it
                    {
                        // When both ranges are non-negative, the axis whose range has the smaller
                        // Bound is shifted, away from that Bound.
                        if (spawnAreaX.Bound < spawnAreaY.Bound)
                        {
                            if (newPos.x >= spawnAreaX.Bound)
                                newPos.x += otherRect.width;
                            else
                                newPos.x -= otherRect.width; //Stops overlap with item
                        }
                        else
                        {
                            if (newPos.y >= (int)spawnAreaY.Bound)
                                newPos.y += otherRect.height;
                            else
                                newPos.y -= otherRect.height;
                        }
                    }

                    // The shifted position is not clamped to the spawn ranges.
                    newRect = new Rect(newPos.x - childSize.x / 2, newPos.y - childSize.y / 2, childSize.x, childSize.y);

                    //Try again once with new offset
                    for (int j = 0; j < bonusItems.Length; ++j)
                    {
                        // After a shift, every other visible item is checked again. Any overlap
                        // abandons the attempt, and the item stays free for the next interval.
                        item = bonusItems[j];
                        otherRect = new Rect(((RectTransform)item.image.transform).localPosition.x - ((RectTransform)item.image.transform).rect.width / 2, ((RectTransform)item.image.transform).localPosition.y - ((RectTransform)item.image.transform).rect.height / 2, ((RectTransform)item.image.transform).rect.width, ((RectTransform)item.image.transform).rect.height);
                        //Skip any immediate clashes
                        if (!item.image.gameObject.activeSelf || item.image == thisItem.image)
                            continue;
                        if (newRect.Overlaps(otherRect))
                            return false; //Meaning we cannot generate a position for this item this time
                    }
                    
                }
            }
        }
        ((RectTransform)thisItem.image.transform).localPosition = new Vector3(newPos.x, newPos.y);
        // Once shown, the item counts as in use for the next free-item search.
        thisItem.image.gameObject.Activate();
        activeBonusItems.Add(thisItem);
        // Restarts the idle animation so that the new item's sprites are set from the beginning.
        UpdateSpriteIdleTimer();
        return true;
    }

}
