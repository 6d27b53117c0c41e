/*
 * Runs an idol-swap panel: the player drags the fake idol out of the bag and sets it down where
 * the real idol stood, which completes the task. Awake records both idols' starting points in
 * panel space. Update calls HandleInput every frame, which starts grabs by comparing idol
 * positions with originalMousePosition and, while the gamepad holds an idol, drops it on Confirm
 * or clamps the cursor. Each drop runs CheckWin. Once taskCompleted is set, Update plays a
 * glow-and-shrink tween once, flags any PandaPuzzle and calls MainDoor.DoorExitEscaped.
 */
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class SwapIdol : DraggableTaskPanel, IGamepadPickup
{
    [SerializeField] Sprite[] realIdolSprites;
    [SerializeField] Sprite[] fakeIdolSprites;
    [SerializeField] Image fakeIdol;
    [SerializeField] Image realIdol;
    [SerializeField] Vector2 outsideBagPos;
    [SerializeField] Image idolGlowImage;
    [SerializeField] Transform insideBag;
    [SerializeField] Transform infrontOfBag;

    private DraggableItem idolItem;
    private bool fakeIdolOutsideBag;
    private bool fakeIdolOnPlatform;

    private bool idolAnimating;
    private float timeSinceIdolAnim;

    private Vector2 fakeIdolLocal;
    private Vector2 realIdolLocal;

    private int idolSpriteIndex;

    protected override void Awake()
    {
        base.Awake();

        // The index chosen here is used for both sprite arrays, so fakeIdolSprites needs at least
        // as many entries as realIdolSprites.
        // Where the idols stand as the panel wakes: the fake one in the bag, the real one on its platform.
        fakeIdolLocal = transform.InverseTransformPoint(fakeIdol.rectTransform.position);
        realIdolLocal = transform.InverseTransformPoint(realIdol.rectTransform.position);
        idolSpriteIndex = Random.Range(0, realIdolSprites.Length);
        fakeIdol.sprite = fakeIdolSprites[idolSpriteIndex];
        realIdol.sprite = realIdolSprites[idolSpriteIndex];
    }

    public void UpdateIdolIndex(int index)
    {
        // The argument is an offset from the current index, clamped to the array: with 4 sprites,
        // index 2 plus 3 gives 5, which is clamped to 3.
        idolSpriteIndex = Mathf.Clamp(idolSpriteIndex + index,0,realIdolSprites.Length-1);
        fakeIdol.sprite = fakeIdolSprites[idolSpriteIndex];
        realIdol.sprite = realIdolSprites[idolSpriteIndex];
    }


    protected override void OnEnable()
    {
        base.OnEnable();

        if (IsGamepadConnected() && launchedFromGamepad)
        {
            // If the first object found is this panel's statue, the whole list goes to
            // HandleInput, so a list of two or more makes a fake-idol grab report
            // OnGamepadPickupInvalid. Otherwise only the first object whose statue points at this
            // panel is passed on, alone.
            GamepadManager._instance.GetObjectsInRange(GamepadManager.SearchType.Tasks, (objects) =>
            {
                if (objects[0].GetComponent<PandaStatue>().panel == this)
                    HandleInput(objects);
                else
                {
                    foreach (var o in objects)
                    {
                        var p = o.GetComponent<PandaStatue>().panel;
                        if (p == this)
                        {
                            HandleInput(new GameObject[] { o });
                            break;
                        }
                    }
                }

            });
        }
    }

    private void OnDisable()
    {
        GamepadManager._instance.PopCursorAction(this);
    }

    private void Update()
    {
        //Idol
        {
            // Runs once when the task completes; idolAnimating stops this block from starting the
            // tween again.
            if (taskCompleted && !idolAnimating)
            {
                idolAnimating = true;
                timeSinceIdolAnim = 0;
                idolGlowImage.color = new Vector4(0, 0, 0, 0);

                Sequence sequence = DOTween.Sequence();

                Color tempItem = idolGlowImage.color;
                tempItem.a = 1.0f;

                Sequence sequence1 = DOTween.Sequence();

                // The glow fades in over 1 s and then the bag interior shrinks to nothing over 3
                // s. Joining this chain to the outer sequence runs it alongside the 5 s scale-to-3
                // and full turn of infrontOfBag.
                sequence1.Append(idolGlowImage.DOColor(tempItem, 1f).SetEase(Ease.InExpo));

                sequence1.Append(insideBag.DOScale(Vector2.zero, 3.0f).SetEase(Ease.OutQuart));

                sequence.Append(infrontOfBag.DOScale(new Vector2(3, 3), 5.0f).SetEase(Ease.InExpo));
                sequence.Join(infrontOfBag.DORotate(new Vector3(0, 0, 360), 5.0f).SetEase(Ease.InExpo));

                sequence.Join(sequence1);

                sequence.Play();

                // The PandaPuzzle flag is set only if one exists in the scene.
                PandaPuzzle puzzle = FindAnyObjectByType<PandaPuzzle>();

                if (puzzle != null)
                {
                    puzzle.idolSwapped = true;
                }

                FindAnyObjectByType<MainDoor>().DoorExitEscaped();
            }

            // While idle, the timer runs and the glow is kept fully transparent.
            if (!idolAnimating)
            {
                timeSinceIdolAnim += Time.deltaTime;
                idolGlowImage.color = new Vector4(0, 0, 0, 0);
            }
            else if (timeSinceIdolAnim > 6.0f)
            {
                // After 6 s, idolAnimating copies taskCompleted. With the task done it stays true,
                // so the tween never restarts, and this branch repeats every 6 s, each time moving
                // the real idol to outsideBagPos.x at height 0.
                idolAnimating = taskCompleted;
                timeSinceIdolAnim = 0;
                realIdol.rectTransform.anchoredPosition = new Vector2(outsideBagPos.x, 0);
            }
            else
            {
                timeSinceIdolAnim += Time.deltaTime;
            }


            // An empty list counts as a single candidate, so per-frame checks may still grab the
            // fake idol.
            HandleInput(new GameObject[0]);

        }
    }

    private void HandleInput(GameObject[] idols)
    {
        if (idolItem == null)
        {
            if (fakeIdolOutsideBag == true)
            {
                Vector2 tempFake = fakeIdol.rectTransform.localPosition;

                tempFake.y -= 80;

                // The fake idol is grabbed from 80 units below its own position, and only within
                // 100 units of originalMousePosition.
                if (Vector2.Distance(tempFake, originalMousePosition) < 100)
                {
                    // A list of two or more candidates reports OnGamepadPickupInvalid instead of
                    // grabbing.
                    if (idols.Length <= 1)
                        GrabFakeIdol();
                    else
                        OnGamepadPickupInvalid();
                }
            }

            if (fakeIdolOutsideBag == false)
            {
                // The real idol can be grabbed only while the fake one is still in the bag.
                if (Vector2.Distance(realIdol.rectTransform.localPosition, originalMousePosition) < 100)
                {
                    GrabRealIdol();
                }
            }

            // From here on, an idol was just grabbed in this call.
            if (idolItem == null)
                return;

            ///Check if fake idol was dragged far into bag
            if (Vector2.Distance(fakeIdolLocal, this.transform.InverseTransformPoint(fakeIdol.rectTransform.position)) > 500)
            {
                // Once the fake idol sits more than 500 units from its start, it counts as out of
                // the bag: the real idol is parented under it, the fake image is hidden and the
                // real idol moves to originalMousePosition, the same steps GrabRealIdol takes.
                fakeIdolOutsideBag = true;
                realIdol.rectTransform.parent = fakeIdol.rectTransform;
                fakeIdol.enabled = false;

                realIdol.rectTransform.anchoredPosition = originalMousePosition;
            }
        }

        else
        {

            if (idolItem.heldByGamepad)
            {
                // Confirm either pressed or released this frame drops the idol, then CheckWin
                // runs.
                if (InputManager._instance.player.input.actions["Confirm"].WasPressedThisFrame() || InputManager._instance.player.input.actions["Confirm"].WasReleasedThisFrame())
                {
                    ReleaseIdol();
                }


                else
                {
                    Vector2 pos = idolItem.icon.rectTransform.localPosition;
                    Vector2 size = idolItem.icon.rectTransform.localScale;
                    Vector2 other;

                    if (idolItem.icon == realIdol)
                    {
                        other = fakeIdol.rectTransform.localPosition;
                    }
                    else
                    {
                        // The fake idol's cursor point sits 80 units lower, matching the offset
                        // used to grab it.
                        pos.y -= 80;
                        other = realIdol.rectTransform.localPosition;
                    }

                    other.y -= 80;

                    // The cursor may rise at most 40 units above originalMousePosition.
                    if (pos.y > originalMousePosition.y + 40)
                    {
                        pos.y = originalMousePosition.y + 40;
                    }

                    GamepadCursor._instance.ClampCursor(pos, Vector2.zero);
                }
            }
        }
    }

    private void GrabRealIdol()
    {
        if (itemDown)
            return;

        // Grabbing the real idol also counts the fake as out of the bag and hides the fake image,
        // so later frames only allow fake-idol grabs.
        fakeIdolOutsideBag = true;
        realIdol.rectTransform.parent = fakeIdol.rectTransform;
        fakeIdol.enabled = false;

        // Both idols drop to quarter alpha while one is held.
        Color tempReal = realIdol.color;
        Color tempFake = fakeIdol.color;
        tempReal.a = 0.25f;
        tempFake.a = 0.25f;
        realIdol.color = tempReal;
        fakeIdol.color = tempFake;

        realIdol.rectTransform.anchoredPosition = originalMousePosition;

        ClickItem(realIdol.gameObject, ref idolItem, false);
    }

    private void GrabFakeIdol()
    {
        if (itemDown)
            return;

        Color tempReal = realIdol.color;
        Color tempFake = fakeIdol.color;
        tempReal.a = 0.25f;
        tempFake.a = 0.25f;
        realIdol.color = tempReal;
        fakeIdol.color = tempFake;

        ClickItem(fakeIdol.gameObject, ref idolItem);
    }

    private void ReleaseIdol()
    {
        // The release comes first, so CheckWin measures where the idol was put down.
        ReleaseItem(ref idolItem);
        CheckWin();
    }

    /// <summary>
    /// The idol let go: the fake one, out of the bag, put down on the platform (within the grab's reach of where the
    /// real one stood) swaps them, and the task is done.
    /// </summary>
    private void CheckWin()
    {
        fakeIdolOnPlatform = fakeIdolOutsideBag
            && Vector2.Distance(transform.InverseTransformPoint(fakeIdol.rectTransform.position), realIdolLocal) < 100;
        if (fakeIdolOnPlatform)
            taskCompleted = true;
    }

    public void OnGamepadPickupValid(System.Action<bool> callback)
    {
        StartCoroutine(OnGamepadPickupValidDelay(callback));
    }

    public IEnumerator OnGamepadPickupValidDelay(System.Action<bool> callback)
    {
        // The grab happens first; after a 0.05 s wait the cursor is raised 40 units and the system
        // mouse is warped to it, then the callback gets true.
        GrabFakeIdol();
        yield return new WaitForSeconds(0.05f);

        Vector3 cursorPos = GamepadManager._instance.currentCursor.rectTransform.localPosition;

        cursorPos.y += 40;

        GamepadManager._instance.currentCursor.rectTransform.localPosition = cursorPos;

        ///https://discussions.unity.com/t/set-mouse-position-from-a-rect-transform/857039/2
        Vector2 viewportPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, GamepadManager._instance.currentCursor.rectTransform.position); 
        // The cursor's world position becomes a screen point through Camera.main, which is the
        // space WarpCursorPosition takes.
        Mouse.current.WarpCursorPosition(new Vector2(viewportPoint.x, viewportPoint.y));

        callback(true);
    }

    public void OnGamepadDrop()
    {
        ReleaseIdol();   
    }
}
