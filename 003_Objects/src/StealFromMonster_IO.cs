/*
 * Runs a panel where the player drags items past a monster whose eye cycles through Closed,
 * Partial and Open, with a stun state that interrupts play. GrabItem wraps the chosen image in a
 * DraggableItem and stores its position in targetPos. Each Update advances the eye cycle and,
 * while the eye is Open, checks whether targetPos is near the drop point, counting a collected
 * item and ending the task at three. HitTarget toggles the stun, which freezes both checks in
 * Update until FixedUpdate runs the four-second cooldown down. The collectedItems counter is
 * shared by the release check, the stun toggle and the monster sound choice.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public partial class StealFromMonster_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    /// <summary>
    /// Values double as indexes into monsterEyeStateImgs (Closed 0, Partial 1, Open 2), so that
    /// array needs at least three images.
    /// </summary>
    public enum MonsterEyeState { Closed, Partial, Open };
    /// <summary>
    /// The default value has both images null, which Update treats as no selection.
    /// </summary>
    [System.Serializable]
    public struct MonsterItem
    {
        public Image sprite;
        public Image item;
    }

    [SerializeField] private Transform itemParent;
    [SerializeField] private GameObject poofPrefab;
    [SerializeField] private MonsterItem[] items;
    [SerializeField] private Transform[] locations;
    [SerializeField] private Image wingObj;
    [SerializeField] private Sprite[] wingSprites;

    [Header("Sound")]
    [SerializeField] private AudioSource monsterSoundSource;
    [SerializeField] [MinMaxRangeAttribute(0.5f, 1.5f)] private MinMaxRange randomMonsterSfxPitch;
    /// <summary>
    /// PlayMonsterSound indexes this by collectedItems and falls back to index 2, so it needs at
    /// least three clips.
    /// </summary>
    [SerializeField] private AudioClip[] monsterSfxList;
    [SerializeField] private AudioClip poofSound;
    private Dictionary<string, Vector3> itemLocalPositions = new Dictionary<string, Vector3>();

    // Items
    private DraggableItem item;
    private MonsterItem selectedItem;
    private int collectedItems;
    private Vector2 frameHomePosVector;

    // Player stun
    private bool playerIsShunned;
    /// <summary>
    /// Set to 4 by TogglePlayerStun and lowered in FixedUpdate, where it keeps going negative after
    /// expiring.
    /// </summary>
    private float playerStunCooldown;

    // Monster Eye
    [SerializeField] private Image[] monsterEyeStateImgs;
    [SerializeField] private Image[] tentacleStateImgs;
    private MonsterEyeState monsterEyeState;
    private MonsterEyeState lastMonsterEyeState;
    /// <summary>
    /// Reset on entering Partial and on entering Closed but not on entering Open, so Open lasts
    /// about 2 seconds (2.5 total minus the 0.5 of Partial).
    /// </summary>
    private float monsterEyeCooldown;
    /// <summary>
    /// Starts at 0, so the first Closed phase ends on the first update.
    /// </summary>
    private float nextEyeCooldown;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (InputProcessor.CurrentMode == InputProcessor.InputMode.MouseKeyboard)
            itemParent.transform.position = DraggableLocation.transform.position;
        else
            itemParent.transform.position = locations[0].transform.position;

        // Enabled during a stun: all sprites gather at the first location with rotation eased to
        // zero, and the task is put into its losing state with timers held.
        if (playerIsShunned)
        {
            for (int i = 0; i < items.Length; ++i)
            {
                items[i].sprite.gameObject.SetActive(true);
                items[i].item.gameObject.SetActive(false);

                items[i].sprite.transform.position = locations[0].position;
                items[i].sprite.transform.DORotate(new Vector3(0, 0, 0), 0.25f, RotateMode.Fast);
            }

            Task.State = Task.TaskState.Loseable;
            TimerProgress_IO.State = TimerProgress_IO.ETimerProgressState.Losing;
            HUD_IO.Instance.PreventTimers(true);
        }
        else
        {
            // Clearing the selection makes Update skip the release check until GrabItem runs.
            itemParent.gameObject.SetActive(false);

            for (int i = 0; i < items.Length; ++i)
            {
                items[i].sprite.gameObject.SetActive(false);
                items[i].item.gameObject.SetActive(false);
            }

            selectedItem = new MonsterItem();
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        if (!Task.IsTutorial && !playerIsShunned)
        {
            UpdateMonster();

            if (selectedItem.item != null && item != null)
                CheckToReleaseItem();
        }
    }

    public void HitTarget()
    {
        TogglePlayerStun();
    }

    private void CheckToReleaseItem()
    {
        // A drop counts only while the eye is Open and targetPos is within 50 units of a point 100
        // above the draggable anchor; e.g. anchor (0,0) and targetPos (30,120) give a distance of
        // about 36, so the drop is accepted.
        if (monsterEyeState == MonsterEyeState.Open && Vector2.Distance(targetPos, new Vector3(DraggableLocation.transform.position.x, DraggableLocation.transform.position.y + 100f, DraggableLocation.transform.position.z)) <= 50f)
        {
            itemParent.gameObject.SetActive(false);
            StartCoroutine(ResetAnimation(selectedItem, new Vector3(targetPos.x, targetPos.y - 100f, targetPos.z)));

            collectedItems++;

            // At three drops, the advance button is clicked on the player's behalf if it is
            // active; otherwise the final task completes directly.
            if (collectedItems >= 3)
            {
                bool active;

                if (InputProcessor.CurrentMode == InputProcessor.InputMode.MouseKeyboard)
                {
                    ObjectivePanel_IO.Instance.TurnOffHighlight(Prefabs.UI.Pause_Menu.ObjectivePattern.RadialTypes.Q_Middle);
                    active = MouseController_IO.OnUIButton;
                }
                else
                {
                    ObjectivePanel_IO.Instance.TurnOffHighlight(Prefabs.UI.Pause_Menu.ObjectivePattern.RadialTypes.ButtonSouth);
                    active = ButtonHelp_IO.Instance.ButtonAdvance().NextButton.Handle.activeSelf;
                }

                if (active)
                    ButtonHelper.SimulateOnPointerClick(ButtonHelp_IO.Instance.ButtonAdvance().NextButton, false);
                else
                    Task.CompleteFinalTask();

            }

            Task.ReleaseDraggableItem();

            if (StealFromMonster_IO.Instance == this)
                GamepadPageHighlighter_IO.Instance.ResetPage();
        }
    }

    private void FixedUpdate()
    {
        // This runs on every fixed step after the cooldown expires, so the stun is cleared, the
        // wing hidden and the timers released repeatedly until the next stun.
        if (playerStunCooldown <= 0f)
        {
            playerIsShunned = false;
            wingObj.color = new Color(1, 1, 1, 0);
            HUD_IO.Instance.PreventTimers(false);
        }

        playerStunCooldown -= Time.fixedDeltaTime;
    }

    /// <summary>
    /// The item's rect position at grab time becomes targetPos, which the release check compares
    /// against the drop point.
    /// </summary>
    public void GrabItem(int itemIndex)
    {
        selectedItem = items[itemIndex];

        item = new DraggableItem(selectedItem.item)
        {
            wasDragging = false
        };

        targetPos = new Vector3(item.rectTransform.position.x, item.rectTransform.position.y, item.rectTransform.position.z);

        item.OnPreDragEvent();
        item.ClearFocus();
        item.SelectItemAnimation();

        itemParent.gameObject.SetActive(true);

        if (InputProcessor.CurrentMode == InputProcessor.InputMode.Gamepad)
        {
            MovePanelFrame(DraggableLocation.transform.position);

            // On gamepad the hint is GrabThrowDown up to task step 1 and ButtonSouth after that;
            // with a mouse it is always Q_Middle.
            if (ObjectivePanel_IO.Panel.activeInHierarchy)
            {
                if(StealFromMonster_IO.Instance.Task.Step <= 1f)
                    ObjectivePanel_IO.Instance.HighlightButton(Prefabs.UI.Pause_Menu.ObjectivePattern.RadialTypes.GrabThrowDown);
                else
                    ObjectivePanel_IO.Instance.HighlightButton(Prefabs.UI.Pause_Menu.ObjectivePattern.RadialTypes.ButtonSouth);
            }
        }
        else
        {
            MovePanelFrame(MouseController_IO.Instance.transform.position);

            if (ObjectivePanel_IO.Panel.activeInHierarchy)
                ObjectivePanel_IO.Instance.HighlightButton(Prefabs.UI.Pause_Menu.ObjectivePattern.RadialTypes.Q_Middle);
        }
    }

    public void ReleaseItem()
    {
        itemParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Closed waits nextEyeCooldown, Partial waits until the shared timer reaches 0.5 s, and Open
    /// waits until 2.5 s; each change crossfades from the image of lastMonsterEyeState.
    /// </summary>
    private void UpdateMonster()
    {
        if (monsterEyeState == MonsterEyeState.Closed)
        {
            if (monsterEyeCooldown >= nextEyeCooldown)
            {
                // Draws the length of the next Closed phase, between 0.5 and 2.5 seconds.
                nextEyeCooldown = Random.Range(0.5f, 2.5f);
                monsterEyeCooldown = 0f;
                monsterEyeState = MonsterEyeState.Partial;

                UpdateMonsterState(monsterEyeState, monsterEyeStateImgs[(int)lastMonsterEyeState], monsterEyeStateImgs[(int)monsterEyeState]);
                lastMonsterEyeState = monsterEyeState;
            }
        }
        else if (monsterEyeState == MonsterEyeState.Partial)
        {
            if (monsterEyeCooldown >= 0.5f)
            {
                monsterEyeState = MonsterEyeState.Open;
                UpdateMonsterState(monsterEyeState, monsterEyeStateImgs[(int)lastMonsterEyeState], monsterEyeStateImgs[(int)monsterEyeState]);
                lastMonsterEyeState = monsterEyeState;
            }
        }
        else
        {
            if (monsterEyeCooldown >= 2.5f)
            {
                monsterEyeCooldown = 0f;
                monsterEyeState = MonsterEyeState.Closed;
                UpdateMonsterState(monsterEyeState, monsterEyeStateImgs[(int)lastMonsterEyeState], monsterEyeStateImgs[(int)monsterEyeState]);
                lastMonsterEyeState = monsterEyeState;
            }
        }

        // Time is added after the checks, so a phase changes on the frame after its threshold is
        // passed.
        monsterEyeCooldown += Time.deltaTime;
    }

    private void UpdateMonsterState(MonsterEyeState newState, Image lastStateImage, Image newStateImage)
    {
        newStateImage.gameObject.SetActive(true);
        newStateImage.color = Color.white;
        // The old image fades to transparent over 0.25 s and is deactivated when the tween
        // completes.
        DOTween.To(() => lastStateImage.color, x => lastStateImage.color = x, new Color(1, 1, 1, 0), 0.25f).OnComplete(delegate { lastStateImage.gameObject.SetActive(false); });
    }

    private void TogglePlayerStun()
    {
        // With three items, a counter of 1 becomes 2 and reveals index (2+3-1)%3 = 1, while a
        // counter of 2 wraps to 0 and reveals (0+2)%3 = 2; for counters below items.Length, the
        // revealed index equals the value before this step.
        if (++collectedItems >= items.Length)
            collectedItems = 0;

        playerIsShunned = !playerIsShunned;
        
        wingObj.gameObject.SetActive(true);
        wingObj.color = new Color(1, 1, 1, 1);

        playerStunCooldown = 4f;

        items[(collectedItems + items.Length - 1) % items.Length].item.gameObject.SetActive(true);

        if (ItemManagmentScript.instance != null)
            ItemManagmentScript.instance.FlipHorizontal();

        itemParent.gameObject.SetActive(false);
        Task.ReleaseDraggableItem();
        PlayMonsterSound();

        // The page is reset only when this panel is the task that Tasks.Peek returns.
        if (GamepadPageHighlighter_IO.Instance != null && GamepadPageHighlighter_IO.Instance.Tasks.Peek().task == this)
            GamepadPageHighlighter_IO.Instance.ResetPage();
    }

    public void OnGamepadConnected()
    { }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (closingPanel)
            frameHomePosVector = MouseController_IO.Instance.transform.position;

        // An item that is mid-drag is let go when the gamepad disconnects outside the tutorial.
        if (item != null && item.wasDragging && !Task.IsTutorial && itemParent.gameObject.activeSelf)
            ReleaseItem();
    }

    public void OnGamepadUpdate()
    { }

    /// <summary>
    /// After 0.15 s, spawns a poof under the sprite's parent and destroys it a second later, then
    /// moves the sprite to desiredPos, clears its rotation and hides the dragged image.
    /// </summary>
    private IEnumerator ResetAnimation(MonsterItem item, Vector3 desiredPos)
    {
        yield return new WaitForSeconds(0.15f);

        if (!MonsterResponse_IO.InGreetAnim)
        {
            AudioSource audio = Instantiate(AudioObjectPooler.Instance.AudioPrefab.gameObject, Task.transform.position, Quaternion.identity).GetComponent<AudioSource>();
            audio.clip = poofSound;
            audio.pitch = Random.Range(randomMonsterSfxPitch.min, randomMonsterSfxPitch.max);
            audio.spatialBlend = 0f;
            audio.Play();
        }

        GameObject poofObject = Instantiate(poofPrefab, item.sprite.rectTransform.position, Quaternion.identity, item.sprite.rectTransform.parent);
        RectTransform rectTransform = poofObject.GetComponent<RectTransform>();
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        Destroy(poofObject, 1f);

        item.sprite.transform.position = desiredPos;
        item.sprite.transform.localRotation = Quaternion.Euler(0, 0, 0);
        item.item.gameObject.SetActive(false);
    }

    private void PlayMonsterSound()
    {
        AudioClip clip;

        // The clip follows the counter and falls back to the third clip past the end of the list.
        if (collectedItems < monsterSfxList.Length)
            clip = monsterSfxList[collectedItems];
        else
            clip = monsterSfxList[2];

        // No sound plays during the greeting animation or when no ItemManagmentScript instance
        // exists.
        if (!MonsterResponse_IO.InGreetAnim && ItemManagmentScript.instance != null)
        {
            monsterSoundSource.clip = clip;
            monsterSoundSource.pitch = Random.Range(randomMonsterSfxPitch.min, randomMonsterSfxPitch.max);
            monsterSoundSource.Play();
        }
    }
}
