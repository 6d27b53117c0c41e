/*
 * Shows a row of banners as three image panels, with the current banner in the middle and its
 * neighbours on either side. SetCarousel must run first: it stores the banners, fills the panels,
 * creates one indicator button per banner and starts auto-scroll. A move comes from a right-stick
 * push, an indicator button or the auto-scroll timer, and each one sets isSwitching. RunTimers,
 * called every frame from Update, then slides the panels for duration seconds, swaps sprites,
 * resets positions and updates currentIndex. The banner in the middle gets a freshly added
 * BannerButtonHandler, and any earlier handler on that banner is destroyed first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Objects;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public partial class BannerCarousel : MonoBehaviour {
    [Header("Prefabs and Containers")] [SerializeField]
    private GameObject carouselButtonPrefab;

    [SerializeField]
    private Transform carouselButtonContainer;

    [Header("UI")] [SerializeField] private GameObject bannerContainer;
    [SerializeField] private Image border;
    [SerializeField] private Sprite emptySprite;
    [SerializeField] private Image header;
    [SerializeField] private Image left;
    [SerializeField] private GameObject leftAnimation;
    [SerializeField] private Image middle;
    [SerializeField] private GameObject middleAnimation;
    [SerializeField] private Image right;
    [SerializeField] private GameObject rightAnimation;
    [SerializeField] private TMP_Text displayTimerText;
    [SerializeField] private GameObject shadow;

    [Header("Options")] [SerializeField]
    private float duration;

    [SerializeField]
    private float distance;

    [SerializeField]
    private float maxAutoScrollTime;

    /// <summary>
    /// Banners in display order; neighbours are picked by array position, though SetCarousel and
    /// SetDefaultImage seed currentIndex from the first banner's index field.
    /// </summary>
    private Banner[] mainBanners;
    private BannerImage headerBanner;

    private List<CarouselButton> carouselButtons;
    /// <summary>
    /// Array position of the banner in the middle panel.
    /// </summary>
    private int currentIndex;
    /// <summary>
    /// Target of a move: equal to currentIndex for one-step moves, and the button's position for
    /// jumps.
    /// </summary>
    private int newIndex;
    /// <summary>
    /// 1 means next, -1 previous and 100 a jump from an indicator button; RunTimers branches on
    /// these three values.
    /// </summary>
    private int direction;
    private bool isSwitching;
    /// <summary>
    /// Set between StartDrag and EndDrag; while set, Update moves the panels with the pointer and
    /// stick pushes are accepted.
    /// </summary>
    private bool isDragging;

    private Vector3 dragPos;

    private float timer;
    /// <summary>
    /// Seconds counted toward maxAutoScrollTime while startAutoScrollTimer is set.
    /// </summary>
    private float autoScrollTimer;
    private bool startAutoScrollTimer;
    private Dictionary<string, DateTime> displayEndTimes;
    private RectTransform leftRect;
    private RectTransform middleRect;
    private RectTransform rightRect;
    private InputAction rJoystickAction;
    private bool releasedAfterSelecting;
    /// <summary>
    /// Makes the sprite shift at the end of a slide happen once per slide; it is cleared together
    /// with timer.
    /// </summary>
    private bool movedImage;

    private void OnEnable()
    {
        // RectTransforms are looked up once and cached, so later enables only resubscribe input.
        if (leftRect == null)
        {
            leftRect = left.GetComponent<RectTransform>();
            middleRect = middle.GetComponent<RectTransform>();
            rightRect = right.GetComponent<RectTransform>();
        }

        AddInputActions();
    }

    private void OnDisable()
    {
        RemoveInputActions();
    }

    private void OnDestroy()
    {
        RemoveInputActions();
    }

    private void AddInputActions()
    {
        // Looks up the action map named by InputManager without throwing; if it is missing, no
        // stick handler is attached.
        InputActionMap actionMap =
            InputSystem.actions.FindActionMap(InputManager.Instance.GetCurrentActionMap(), false);

        if (actionMap == null)
        {
            return;
        }
        
        rJoystickAction = actionMap.FindAction("RJoystick");
        // Subscribing to started fires once when a push begins, not every frame while it is held.
        rJoystickAction.started += ChangeImage;
    }

    private void RemoveInputActions()
    {
        // OnDisable and OnDestroy both call this; the null check covers the case where nothing was
        // ever subscribed.
        if (rJoystickAction != null)
        {
            rJoystickAction.started -= ChangeImage;
        }
    }

    private void ChangeImage(InputAction.CallbackContext context)
    {
        // Only the horizontal axis counts, and only beyond ±0.5. A push to the right (x > 0.5)
        // moves to the previous banner, and a push to the left moves to the next.
        float x = context.ReadValue<Vector2>().x;
        switch (x)
        {
            case > 0.5f:
                StartCoroutine(AfterRJoystickPressed(false));
                break;
            case < -0.5f:
                StartCoroutine(AfterRJoystickPressed(true));
                break;
        }
    }

    private IEnumerator AfterRJoystickPressed(bool right)
    {
        // Waits one frame, then switches only while a drag is in progress and a neighbour exists
        // in that direction; SwitchImage repeats the bound check.
        yield return null;
        if (isDragging)
        {
            if (right && mainBanners.Length > currentIndex + 1)
            {
                SwitchImage(right);
            }
            else if (!right && currentIndex - 1 >= 0)
            {
                SwitchImage(right);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (isDragging)
        {
            // Old minus new pointer position, so subtracting diff.x moves the panels with the
            // pointer. Example: pointer x going from 100 to 130 gives diff.x = -30, and each panel
            // moves +30.
            Vector3 diff = dragPos - Input.mousePosition;
            dragPos = Input.mousePosition;

            leftRect.localPosition -= Vector3.right * diff.x;
            middleRect.localPosition -= Vector3.right * diff.x;
            rightRect.localPosition -= Vector3.right * diff.x;
        }

        RunTimers();
    }


    /// <summary>
    /// Builds the carousel from a header and the main banners. currentIndex is seeded from the
    /// first banner's index field, and the neighbours at currentIndex ± 1 get carousel index 1 or
    /// -1 while the middle gets 0; RefreshImage uses these values to find the panel showing a
    /// banner. With one banner the right panel is hidden and the header becomes a raycast target.
    /// The left panel is hidden whenever currentIndex is 0.
    /// </summary>
    public void SetCarousel(BannerImage header, Banner[] main)
    {
        currentIndex = 0;

        this.headerBanner = header;
        headerBanner.index = 0;

        mainBanners = main;

        // Set Middle Images
        if (mainBanners.Length > 0)
        {
            currentIndex = mainBanners[0].index;
            middle.sprite = mainBanners[0].sprite;
            if (mainBanners[0].GetHandler() != null)
            {
                // Removing the old handler before adding a new one keeps one handler per banner;
                // Unity's Destroy takes effect after the current frame's update.
                Destroy(mainBanners[0].GetHandler());
            }

            var handler = gameObject.AddComponent<BannerButtonHandler>();
            handler.Init(mainBanners[0]);
            mainBanners[0].SetHandler(handler);
            mainBanners[0].SetCarouselIndex(0);

            // Force read new local download version
            Banner.RefreshImageFromCDN(mainBanners[0], ".png", out var addedID);
        }

        if (mainBanners.Length > 1 && currentIndex + 1 < mainBanners.Length)
        {
            if (mainBanners[currentIndex + 1].GetHandler() != null)
            {
                Destroy(mainBanners[currentIndex + 1].GetHandler());
            }

            var handler = gameObject.AddComponent<BannerButtonHandler>();
            handler.Init(mainBanners[currentIndex + 1]);
            mainBanners[currentIndex + 1].SetHandler(handler);
            mainBanners[currentIndex + 1].SetCarouselIndex(1);
            right.sprite = mainBanners[currentIndex + 1].sprite;

            // Force read new local download version
            Banner.RefreshImageFromCDN(mainBanners[currentIndex + 1], ".png", out var addedID);
        }
        else
        {
            right.enabled = false;
            this.header.raycastTarget = true;
        }

        if (mainBanners.Length > 0 && currentIndex - 1 >= 0)
        {
            if (mainBanners[currentIndex - 1].GetHandler() != null)
            {
                Destroy(mainBanners[currentIndex - 1].GetHandler());
            }

            var handler = gameObject.AddComponent<BannerButtonHandler>();
            handler.Init(mainBanners[currentIndex - 1]);
            mainBanners[currentIndex - 1].SetHandler(handler);
            mainBanners[currentIndex - 1].SetCarouselIndex(-1);
            left.sprite = mainBanners[currentIndex - 1].sprite;


            // Force read new local download version
            Banner.RefreshImageFromCDN(mainBanners[currentIndex - 1], ".png", out var addedID);
        }
        else
        {
            left.enabled = false;
        }

        // Creates one indicator per banner, each told its array position so a click can jump
        // straight to it; the first is lit to match the middle panel.
        carouselButtons = new List<CarouselButton>();
        int total = mainBanners.Length;
        for (int i = 0; i < total; i++)
        {
            var go = Instantiate(carouselButtonPrefab, carouselButtonContainer);

            var comp = go.GetComponent<CarouselButton>();
            comp.Init(this, i);
            carouselButtons.Add(comp);
        }

        if (carouselButtons.Count > 0)
        {
            carouselButtons[0].SetButtonActive(true);
        }

        ResetSwitching();
        StartAutoScrollTimer();
    }

    private void ResetSwitching()
    {
        isSwitching = false;
        timer = 0;
    }

    /// <summary>
    /// Puts the header sprite in the middle panel and recomputes which side panels show, starting
    /// from the first banner's index, then refreshes the neighbours' images. It does nothing
    /// without a header, and leaves the side panels alone with one banner or fewer.
    /// </summary>
    private void SetDefaultImage()
    {
        if (headerBanner == null)
        {
            return;
        }

        middle.sprite = headerBanner.sprite;

        if (mainBanners.Length > 1)
        {
            currentIndex = mainBanners != null ? mainBanners[0].index : 0;
            left.enabled = currentIndex - 1 >= 0;
            right.enabled = mainBanners.Length > 0 && currentIndex + 1 < mainBanners.Length;

            if (left.enabled)
            {
                Banner.RefreshImageFromCDN(mainBanners[currentIndex - 1], ".png", out var addedID);
            }

            if (right.enabled)
            {
                Banner.RefreshImageFromCDN(mainBanners[currentIndex + 1], ".png", out var addedID);
            }
        }
    }

    public void RefreshBannerImage()
    {
        // A null header gives a null name, and RefreshImage returns at once.
        RefreshImage(headerBanner?.fileName);
    }

    /// <summary>
    /// Called when a banner file changes. A header match resets the panels through SetDefaultImage.
    /// Otherwise, each main banner whose file name matches by EqualsIgnoreCase has its sprite
    /// copied into the panel named by its carousel index, and banners with an index other than -1,
    /// 0 or 1 are skipped.
    /// </summary>
    public void RefreshImage(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }

        if (headerBanner != null && headerBanner.fileName.EqualsIgnoreCase(fileName))
        {
            SetDefaultImage();
            return;
        }

        if (mainBanners == null)
        {
            return;
        }

        for (var i = 0; i < mainBanners.Length; i++)
        {
            Banner banner = mainBanners[i];
            if (banner.fileName.EqualsIgnoreCase(fileName))
            {
                switch (banner.GetCarouselIndex())
                {
                    case -1:
                        left.sprite = banner.sprite;
                        break;
                    case 0:
                        middle.sprite = banner.sprite;
                        break;
                    case 1:
                        right.sprite = banner.sprite;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// One-step move. It has no effect at either end of the array, so auto-scroll stops at the last
    /// banner. Otherwise it re-adds the current banner's handler, plays sound 1 for next or 2 for
    /// previous when a SoundManager exists, and arms RunTimers with direction ±1. newIndex equals
    /// currentIndex here because RunTimers adds or subtracts one at the end.
    /// </summary>
    private void SwitchImage(bool increase)
    {
        if (mainBanners == null || (increase && currentIndex + 1 >= mainBanners.Length) || (!increase && currentIndex - 1 < 0))
        {
            return;
        }

        // Handler for getting the image index to show added after switching is complete
        if (mainBanners[currentIndex].GetHandler() != null)
        {
            Destroy(mainBanners[currentIndex].GetHandler());
        }

        var handler = gameObject.AddComponent<BannerButtonHandler>();
        handler.Init(mainBanners[currentIndex]);
        mainBanners[currentIndex].SetHandler(handler);

        // If sound effects are around, then run it here
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundEffect(increase ? 1 : 2);
        }

        // Whatever the panel was on "off" position, it's now setting the image to the left side of the "on" position
        isSwitching = true;
        direction = increase ? 1 : -1;
        newIndex = currentIndex;

        // The indicator stays on the old banner during the slide, and RunTimers lights the new one
        // when the slide finishes.
        SetCarouselButtonsActive(currentIndex);
    }

    /// <summary>
    /// Jump to any banner, called by an indicator button; direction 100 tells RunTimers to slide
    /// both side panels and then rebuild the neighbours around newIndex.
    /// </summary>
    public void SwitchImage(int index)
    {
        // Handler for getting the image index to show added after switching is complete
        if (mainBanners[currentIndex].GetHandler() != null)
        {
            Destroy(mainBanners[currentIndex].GetHandler());
        }

        var handler = gameObject.AddComponent<BannerButtonHandler>();
        handler.Init(mainBanners[currentIndex]);
        mainBanners[currentIndex].SetHandler(handler);

        // Whatever the panel was on "off" position, it's now setting the image to the left side of the "on" position
        isSwitching = true;
        direction = 100;
        newIndex = index;

        SetCarouselButtonsActive(currentIndex);
    }

    /// <summary>
    /// Lights exactly one indicator and ignores out-of-range indices and a missing banner array; it
    /// indexes carouselButtons by banner position, relying on SetCarousel having built one button
    /// per banner.
    /// </summary>
    private void SetCarouselButtonsActive(int index)
    {
        if (mainBanners == null)
        {
            return;
        }

        var total = mainBanners.Length;
        if (index < 0 || index >= total)
        {
            return;
        }

        foreach (var t in carouselButtons)
        {
            t.SetButtonActive(false);
        }

        carouselButtons[index].SetButtonActive(true);
    }

    public void StartDrag()
    {
        // Recording the press position makes the first Update measure movement from here.
        dragPos = Input.mousePosition;
        isDragging = true;
    }

    public void EndDrag()
    {
        isDragging = false;

        // Dragging ends and the auto-scroll countdown is started again.
        StartAutoScrollTimer();
    }

    private void RunTimers()
    {
        if (isSwitching)
        {
            // Slide target: x is -distance for a step to the next banner and +distance otherwise.
            // One-step moves also lift y to 100 and z to -200, while a jump keeps y and z at 0.
            Vector3 target = new Vector3(direction == 1 ? -distance : distance, direction == 100 ? 0.0f : 100.0f, direction == 100 ? 0.0f : -200.0f);

            // Each frame lerps from the current position toward the target with t = timer /
            // duration, so the panels ease out. Example: with duration 0.5 and timer 0.25, the
            // panel covers half the remaining gap that frame. The middle panel uses t before timer
            // grows, and the side panels use it after.
            if (timer <= duration)
            {
                middleRect.localPosition = Vector3.Lerp(
                    middleRect.localPosition,
                    target, timer / duration);
                timer += Time.deltaTime;
                // A previous-step moves the left panel along with the middle, a next-step moves
                // the right panel, and a jump moves both.
                if (direction == -1)
                {
                    leftRect.localPosition = Vector3.Lerp(
                        leftRect.localPosition,
                        target, timer / duration);
                }
                else if (direction == 1)
                {
                    rightRect.localPosition = Vector3.Lerp(
                        rightRect.localPosition,
                        target, timer / duration);
                }
                else
                {
                    leftRect.localPosition = Vector3.Lerp(
                        leftRect.localPosition,
                        target, timer / duration);
                    rightRect.localPosition = Vector3.Lerp(
                        rightRect.localPosition,
                        target, timer / duration);
                }
            }
            else
            {
                // The slide has finished: the side sprite that slid in becomes the middle sprite
                // and the old middle moves to the opposite side, once per slide, and the incoming
                // banner gets a fresh handler.
                if (!movedImage && mainBanners.Length > 0)
                {
                    if (direction == -1)
                    {
                        right.sprite = middle.sprite;
                        middle.sprite = left.sprite;
                        int CCW = currentIndex - 1;
                        if (mainBanners[CCW].GetHandler() != null)
                        {
                            Destroy(mainBanners[CCW].GetHandler());
                        }

                        var handler = gameObject.AddComponent<BannerButtonHandler>();
                        handler.Init(mainBanners[CCW]);
                        mainBanners[CCW].SetHandler(handler);
                    }
                    else if (direction == 1)
                    {
                        left.sprite = middle.sprite;
                        middle.sprite = right.sprite;
                        int CW = currentIndex + 1;
                        if (mainBanners[CW].GetHandler() != null)
                        {
                            Destroy(mainBanners[CW].GetHandler());
                        }

                        var handler = gameObject.AddComponent<BannerButtonHandler>();
                        handler.Init(mainBanners[CW]);
                        mainBanners[CW].SetHandler(handler);
                    }

                    movedImage = true;
                }

                // Side panels snap back to ±distance with zero size delta, and their layouts are
                // rebuilt immediately so they show correctly this frame.
                leftRect.sizeDelta = Vector2.zero;
                leftRect.localPosition = new Vector3(-distance, 0.0f, -200.0f);
                LayoutRebuilder.ForceRebuildLayoutImmediate(leftRect);

                rightRect.sizeDelta = Vector2.zero;
                rightRect.localPosition = new Vector3(distance, 0.0f, -200.0f);
                LayoutRebuilder.ForceRebuildLayoutImmediate(rightRect);

                // Previous-step: the left panel stays visible only if a banner two back exists.
                // Example: at currentIndex 3 the left panel gets banner 1, then currentIndex and
                // newIndex both become 2 and the middle shows banner 2.
                if (direction == -1 && currentIndex - 1 >= 0)
                {
                    left.enabled = currentIndex - 2 >= 0;
                    middle.enabled = true;
                    right.enabled = true;

                    if (left.enabled)
                    {
                        left.sprite = mainBanners[currentIndex - 2].sprite;
                    }

                    currentIndex = newIndex - 1;
                    newIndex -= 1;

                    middle.sprite = mainBanners[currentIndex].sprite;

                    SetCarouselButtonsActive(currentIndex);
                    
                    StartAutoScrollTimer();

                    if (mainBanners[currentIndex].GetHandler() != null)
                    {
                        Destroy(mainBanners[currentIndex].GetHandler());
                    }

                    var middleHandler = gameObject.AddComponent<BannerButtonHandler>();
                    middleHandler.Init(mainBanners[currentIndex]);
                    mainBanners[currentIndex].SetHandler(middleHandler);
                }
                else if (direction == 1 && currentIndex + 1 < mainBanners.Length)
                {
                    // Mirror of the previous-step. Example: with 4 banners at index 1, the right
                    // panel shows banner 3 and currentIndex becomes 2; from index 2 the right
                    // panel is hidden, because 2 + 2 is not below 4.
                    left.enabled = true;
                    middle.enabled = true;
                    right.enabled = currentIndex + 2 < mainBanners.Length;

                    if (right.enabled)
                    {
                        right.sprite = mainBanners[currentIndex + 2].sprite;
                    }

                    currentIndex = newIndex + 1;
                    newIndex += 1;

                    middle.sprite = mainBanners[currentIndex].sprite;

                    SetCarouselButtonsActive(currentIndex);

                    StartAutoScrollTimer();

                    if (mainBanners[currentIndex].GetHandler() != null)
                    {
                        Destroy(mainBanners[currentIndex].GetHandler());
                    }

                    var middleHandler = gameObject.AddComponent<BannerButtonHandler>();
                    middleHandler.Init(mainBanners[currentIndex]);
                    mainBanners[currentIndex].SetHandler(middleHandler);
                }
                else if (direction == 100 && mainBanners.Length > 0)
                {
                    // Jump: the neighbours are rebuilt around newIndex, with each side hidden at
                    // the array's ends, and then currentIndex takes newIndex.
                    left.enabled = newIndex - 1 >= 0;
                    middle.enabled = true;
                    right.enabled = mainBanners.Length > 0 && newIndex + 1 < mainBanners.Length;

                    if (left.enabled)
                    {
                        left.sprite = mainBanners[newIndex - 1].sprite;
                    }

                    if (right.enabled)
                    {
                        right.sprite = mainBanners[newIndex + 1].sprite;
                    }

                    currentIndex = newIndex;

                    middle.sprite = mainBanners[currentIndex].sprite;

                    SetCarouselButtonsActive(currentIndex);

                    // If the middle panel already sits at its rest position, the header image is
                    // restored through SetDefaultImage.
                    if (middleRect.localPosition == new Vector3(0.0f, 0.0f, -200.0f))
                    {
                        SetDefaultImage();
                    }

                    StartAutoScrollTimer();
                    if (mainBanners[currentIndex].GetHandler() != null)
                    {
                        Destroy(mainBanners[currentIndex].GetHandler());
                    }

                    var middleHandler = gameObject.AddComponent<BannerButtonHandler>();
                    middleHandler.Init(mainBanners[currentIndex]);
                    mainBanners[currentIndex].SetHandler(middleHandler);
                }

                // Every path ends with the middle panel at rest and the slide state cleared, ready
                // for the next move.
                middleRect.localPosition = new Vector3(0.0f, 0.0f, -200.0f);

                isSwitching = false;
                timer = 0;
                movedImage = false;
            }
        }

        // When armed, the countdown runs to maxAutoScrollTime, then requests one step forward and
        // disarms itself until something re-arms it. Example: with maxAutoScrollTime 5, the step
        // fires on the first frame after more than 5 seconds.
        if (startAutoScrollTimer)
        {
            if (autoScrollTimer <= maxAutoScrollTime)
            {
                autoScrollTimer += Time.deltaTime;
            }
            else
            {
                SwitchImage(true);
                startAutoScrollTimer = false;
                autoScrollTimer = 0.0f;
            }
        }
    }
}
