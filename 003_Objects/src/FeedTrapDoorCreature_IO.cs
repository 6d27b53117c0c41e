/*
 * Runs a feeding task in which the player slides a trap door open and then drags food to a
 * creature. Mouse drags and gamepad presses on the door handle set a horizontal offset, clamped
 * between zero and doorHandleRange. Past the halfway point, the OpenDoor coroutine eases the door
 * fully open and it stays open. A release before that point snaps the door shut. The food is the
 * panel's single draggable item, and FeedFood runs the timed eat sequence that completes the task.
 * currentFoodIndex links the full sprite chosen in Awake to the matching eaten sprite shown later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class FeedTrapDoorCreature_IO : DraggableTaskPanel, GamepadCursor.IGamepadPickup
{
    [Header("Refs")]
    [SerializeField] private GameObject food;
    /// <summary>
    /// Each entry pairs a full and an eaten sprite; RandomizeFood and PlayEatAnimation both read
    /// the entry at currentFoodIndex.
    /// </summary>
    [SerializeField] private Food[] foodSprites;
    /// <summary>
    /// SetDoor moves door[1] and door[2] and never door[0], so the array needs at least three
    /// entries.
    /// </summary>
    [SerializeField] private GameObject[] door;
    [SerializeField] private Collider2D doorHandleCollider;
    [SerializeField] private Collider2D doorFeedCollider;
    /// <summary>
    /// The full slide distance of the door in local units; half of it is the threshold that decides
    /// between opening and snapping shut.
    /// </summary>
    [SerializeField] private float doorHandleRange;
    [SerializeField] private Animator animator;
    [SerializeField] private GameObject trapDoorMask;
    
    [Header("Sound")]
    [SerializeField] private AudioSource soundMonsterSource;
    [SerializeField] private AudioSource soundTrapSource;
    [SerializeField] private AudioClip[] chompSfxList;
    [SerializeField] private AudioClip[] blurpSfxList;
    [SerializeField] private AudioClip[] trapOpenSfxList;
    [SerializeField] private AudioClip[] trapCloseSfxList;
    
    private int currentFoodIndex;
    private DraggableItem draggableBehaviour;
    private Image foodImage;
    private Rigidbody2D foodRigidbody2D;
    private bool isDraggingDoor;
    private bool isDoorOpened;
    private Vector2 startDragDoorPosition;
    /// <summary>
    /// World position captured in Awake; ResetTask moves the food back here.
    /// </summary>
    private Vector3 foodStartPosition;
    private Coroutine openDoorCoroutine;

    
    [Serializable]
    public class Food
    {
        public Sprite fullSprite;
        public Sprite eatenSprite;
    }

    protected override void Awake()
    {
        base.Awake();

        RandomizeFood();
        
        food.AddComponent<NoRaycastImageComponent>();
        
        foreach (var item in door)
        {
            item.AddComponent<NoRaycastImageComponent>();
        }

        trapDoorMask.SetActive(false);

        foodRigidbody2D = food.GetComponent<Rigidbody2D>();
        foodImage = food.GetComponent<Image>();
        
        // Captured after the sprite and components are set up, so it records the food's starting
        // layout position.
        foodStartPosition = food.transform.position;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        
        draggableItems = new DraggableItem[1];
        
        // The food is added as a DraggableItem on every enable, and draggableItems is rebuilt to
        // hold only that item.
        food.AddComponent<DraggableItem>().Init(draggableAreaImage, warningIndicatorImage, this, animator);
        draggableBehaviour = food.GetComponent<DraggableItem>();
        draggableItems[0] = food.GetComponent<DraggableItem>();
        
        simpleDepth.SetTargetTransform(simpleDepthTransform);
        
        if (GamepadCursorOverlay.IsActive)
        {
            GamepadCursorOverlay.SetPickup(true);
        }
    }

    private void OnDisable()
    {
        if (IsParticipating())
        {
            KickPlayer();
        }
    }

    private void Update()
    {
        if (isDraggingDoor)
        {
            var touchPosition = TaskUtils.GetCanvasMousePosition(canvas);
            var deltaPosition = touchPosition - startDragDoorPosition;
            
            float max = doorHandleRange;
            // Clamps the rightward drag into [0, doorHandleRange]; for example, with a range of
            // 100, a drag of 130 gives 100 and a drag to the left gives 0.
            float value = Mathf.Min(max, Mathf.Max(0, deltaPosition.x));
            
            SetDoor(value);
            
            // This is undone at the check below in the same frame unless the door is already open,
            // so the feed collider ends each frame enabled only once the door has opened.
            doorFeedCollider.enabled = true;

            if (IsPointerUpOmni())
            {
                isDraggingDoor = false;
                // With a range of 100, releasing at 30 snaps the door shut and hides the mask;
                // releasing at 70 instead falls through to the opening branch below.
                if (value <= doorHandleRange * 0.5f)
                {
                    SetDoor(0);
                    
                    doorFeedCollider.enabled = false;
                    trapDoorMask.SetActive(false);
                }
                
                PlayTrapCloseSound();
            }
            // Checked on every drag frame, including the frame of release; reaching half the range
            // hands the rest of the motion to the eased OpenDoor coroutine, which first stops any
            // earlier run so that two runs never move the door at once.
            if (value >= doorHandleRange * 0.5f)
            {
                if (openDoorCoroutine != null)
                {
                    StopCoroutine(openDoorCoroutine);
                }

                openDoorCoroutine = StartCoroutine(OpenDoor(0.5f));
                
                isDraggingDoor = false;
                isDoorOpened = true;
                
            }
        }

        if (isDoorOpened == false)
        {
            doorFeedCollider.enabled = false;
        }
        
        if (GamepadCursorOverlay.IsActive)
        {
            // Hovering the gamepad cursor over the handle shows the pickup state on the overlay.
            bool isInteractingWithDoor = doorHandleCollider.OverlapPoint(GamepadCursorLogic.GetCursorWorldPosition());

            GamepadCursorOverlay.SetPickup(isInteractingWithDoor);

            if (GamepadButtonPressed())
            {
                // A press on the handle restarts a drag and clears the opened state.
                if (doorHandleCollider.OverlapPoint(GamepadCursorLogic.GetCursorWorldPosition()))
                {
                    isDraggingDoor = true;
                    isDoorOpened = false;

                    // Uses the canvas position of the cursor as the drag origin, matching the
                    // canvas position read in the drag code.
                    startDragDoorPosition = TaskUtils.GetCanvasMousePosition(canvas);
                }
            }

            // A gamepad release before the door has latched open closes it fully and plays the
            // close sound.
            if (GamepadButtonReleased() && isDoorOpened == false)
            {
                isDraggingDoor = false;
                SetDoor(0);
                doorFeedCollider.enabled = false;
                
                PlayTrapCloseSound();
            }
        }
    }
    
    public void PickUp(GameObject item)
    {
        // Every gamepad pickup calls KickKeyboard; the item argument is not read.
        KickKeyboard();
    }
    
    public void ReleaseDraggable()
    {
        // Guards against releasing before OnEnable has run Init on the food's DraggableItem.
        if (draggableBehaviour && draggableBehaviour.Inited)
        {
            draggableBehaviour.OnRelease();
        }
    }

    public void FeedFood()
    {
        StartCoroutine(PlayEatAnimation());
    }

    /// <summary>
    /// Returns the food to its start and drops its gravity to zero, then reopens the door with the
    /// eased animation and marks it as opened.
    /// </summary>
    private void ResetTask()
    {
        foodRigidbody2D.gravityScale = 0;
        food.transform.position = foodStartPosition;
        
        if (openDoorCoroutine != null)
        {
            StopCoroutine(openDoorCoroutine);
        }

        openDoorCoroutine = StartCoroutine(OpenDoor(0.5f));
        
        isDraggingDoor = false;
        isDoorOpened = true;
    }

    private void RandomizeFood()
    {
        // The index picked here is kept so that the eaten sprite later matches the same food.
        int newRandomValue = Sample(foodSprites.Length);

        currentFoodIndex = newRandomValue;
        food.GetComponent<Image>().sprite = foodSprites[currentFoodIndex].fullSprite;
    }

    private void SetFood(Sprite sprite)
    {
        // Setting gravity to 1 makes the food fall once it switches to its eaten sprite.
        foodRigidbody2D.gravityScale = 1;
        food.GetComponent<Image>().sprite = sprite;
    }

    private void SetDoor(float range)
    {
        // Offsets are negated, so a larger range slides the pieces further left; for a range of
        // 40, door[1] goes to x -40 and door[2] to x -40.5.
        door[1].transform.localPosition = new Vector3(- range, 0f, 0f);

        float handleOffset = 0.5f;
        door[2].transform.localPosition = new Vector3(- range - handleOffset, 0f, 0f);
    }
    
    /// <summary>
    /// Takes about two seconds: it waits 1 s, plays the Eat trigger and swaps in the eaten sprite,
    /// waits 1 s more, then marks the task complete. After that it hides the mask, disables the
    /// feed collider and dragging, and makes the food kinematic so that it stops falling.
    /// </summary>
    private IEnumerator PlayEatAnimation()
    {
        float animationTime = 1;
        yield return new WaitForSeconds(animationTime);
        
        animator.SetTrigger("Eat");
        
        SetFood(foodSprites[currentFoodIndex].eatenSprite);
        
        PlayChompObjectSound();
        yield return new WaitForSeconds(1f);
        SetSolutionState(SolutionState.TaskCompleted);
        
        trapDoorMask.SetActive(false);
        
        doorFeedCollider.enabled = false;
        draggableBehaviour.enabled = false;
        foodRigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        //disable the food image so player can see through hole once the eaten sprite is rendered
        foodImage.enabled = false;
    }
    
    /// <summary>
    /// Eases the door from its current position to the full range using smoothstep,
    /// t*t*(3-2t). At a duration of 0.5s and t=0.5, the door sits halfway between them.
    /// </summary>
    private IEnumerator OpenDoor(float duration)
    {
        PlayTrapOpenSound();
        trapDoorMask.SetActive(true);
        
        float range = doorHandleRange;
        // Negating door[1]'s x undoes the sign used in SetDoor, so the ease starts from the
        // current slide; for example, a door at x -30 starts from 30.
        float from = -door[1].transform.localPosition.x;
        float start = Time.time;
        
        float t;
        while ((t = (Time.time - start) / duration) < 1)
        {
            // Yields before the first SetDoor; the final position is applied after the loop.
            yield return null;
        
            float slice = t * t * (3f - 2f * t);
            float value = Mathf.Lerp(from, range, slice);
            
            SetDoor(value);
        }

        SetDoor(range);
    }
    
    private void PlayChompObjectSound()
    {
        PlaySound(
            soundMonsterSource,
            chompSfxList[Sample(chompSfxList.Length)],
            1f,
            1f
        );
    }
    
    private void PlayDropObjectSound()
    {
        PlaySound(
            soundMonsterSource,
            blurpSfxList[Sample(blurpSfxList.Length)],
            1f,
            1f
        );
    }
    
    private void PlayTrapOpenSound()
    {
        PlaySound(
            soundTrapSource,
            trapOpenSfxList[Sample(trapOpenSfxList.Length)],
            1f,
            1f
        );
    }
    
    private void PlayTrapCloseSound()
    {
        PlaySound(
            soundTrapSource,
            trapCloseSfxList[Sample(trapCloseSfxList.Length)],
            1f,
            1f
        );
    }

    /// <summary>
    /// Does nothing unless the gamepad overlay is active; otherwise the answer arrives one frame
    /// later through the callback.
    /// </summary>
    public void OnGamepadPickupValid(Action<bool> callback)
    {
        if (GamepadCursorOverlay.IsActive == false)
        {
            return;
        }

        StartCoroutine(OnGamepadPickupValidDelay(callback));
    }

    public IEnumerator OnGamepadPickupValidDelay(Action<bool> callback)
    {
        // Waits one frame before sampling the cursor, so the check sees the cursor position of the
        // next frame.
        yield return 0;

        Vector2 position = GamepadCursorLogic.GetCursorWorldPosition();
        bool isActive = doorHandleCollider.OverlapPoint(position);

        callback(isActive);
    }

    public void OnGamepadDrop()
    {
    }
}
