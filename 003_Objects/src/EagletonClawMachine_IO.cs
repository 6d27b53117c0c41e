/*
 * Runs a claw-machine mini game in which the player slides a claw along x and drops it to try to
 * grab one of twelve prizes. Awake clones twelve randomized prize images and saves where each
 * started, and ResetClawMachine puts them back there and resets the button, music and mask state;
 * it runs after Awake and again on disable. Once EnableClawMachineMovement sets ResetClawPosition,
 * Update reads the left stick or else the mouse each frame, and UpdateJoystick moves the claw,
 * starts the music and fades the prizes. A drop comes from PressButton or from the Interact
 * button, and each tests every prize against a window around the claw. A matched prize is moved
 * under ClawParent and the task is finished a second later through Done, while ProcessWin can
 * instead drop a prize to the floor. Prizes are found by child index, so the child order that
 * Awake produces must be kept.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.InputSystem;

public partial class EagletonClawMachine_IO : DraggableTaskPanel, GamepadTaskHelper.IGamepadTask
{
    public Animator ClawAnimation;
    public Transform ClawParent;
    public Transform Joystick;
    /// <summary>
    /// Claw travel in local units per second at full input; UpdateJoystick multiplies it by the
    /// input (-1..1) and by Time.deltaTime.
    /// </summary>
    public int Speed;

    /// <summary>
    /// Screen point recorded by SetMousePosition and set back to zero by ReleaseMouseButton. While
    /// the left button is held, UsingMouse turns its input into +1 or -1 by comparing against this
    /// point's x.
    /// </summary>
    public Vector2 MouseHoldDownPos;

    /// <summary>
    /// Prize templates. Awake clones each of the first six twice, so at least six are needed.
    /// ResetClawMachine also makes every template opaque white.
    /// </summary>
    public Image[] Eggs;
    /// <summary>
    /// Travel limits for the claw and the x range for prize spawns. 555 * 0.8 gives 444 after the
    /// int cast, so the claw moves between -444 and 444.
    /// </summary>
    private static int MinX = (int)(-555 * 0.8f);
    private static int MaxX = (int)(555 * 0.8f);
    /// <summary>
    /// Spawn position of each cloned prize, indexed like the prize children at GetChild(i + 5). Its
    /// length is the prize count that every loop uses.
    /// </summary>
    private Vector3[] eggOrgPositions;

    [SerializeField] private Sprite[] possiblePlushies;
    public bool AllowButtonPress = false;
    public bool ResetClawPosition = false;
    public Image HandleMask;
    public Image MachineBackground;
    public Image ClawButton;
    public GameObject PushButtonDown;
    public GameObject PushButtonUp;
    /// <summary>
    /// Set when Interact is pressed before a drop is allowed. While it is set, ProcessWin lifts a
    /// matched prize without testing its height. ResetClawMachine clears it.
    /// </summary>
    private bool DropEggEarly = false;
    /// <summary>
    /// Tracks whether the claw music is running, so that each start and stop on AudioManager
    /// happens only once per change.
    /// </summary>
    public bool isMusicPlaying = false;

    public SfxGroup sfx;

    public GamepadTaskHelper gamepadTaskHelper;

    /// <summary>
    /// Looked up on enable and cleared on disable. UsingGamepad treats a null action as no stick
    /// input.
    /// </summary>
    private InputAction leftStickAction;

    protected override void Awake()
    {
        base.Awake();
        int count = 12;
        // Sized by count, one saved position per spawned prize.
        eggOrgPositions = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            // Maps i = 0..11 to templates 1,1,2,2,...,6,6. For example, i = 4 gives ceil(5 / 2) =
            // 3, which is Eggs[2].
            int index = (int)System.Math.Ceiling((i + 1) / 2f);
            // Each clone is placed under the template's parent and appended as its last child. The
            // rest of the class finds the clones at child i + 5 of
            // transform.GetChild(0).GetChild(0), which assumes that this is the same parent and
            // that it holds five other children ahead of the clones.
            Image thisOne = Instantiate(Eggs[index - 1], Eggs[index - 1].transform.parent);
            // The x value comes from the int overload, so a prize spawns at a whole number from
            // -444 to 443. The y value is a float between -255 and -180.
            thisOne.transform.localPosition = new Vector3(
                Random.Range(MinX, MaxX),
                Random.Range(-180f, -255f),
                0
            );
            // Only the position is saved. Rotation, scale and sprite are drawn again on every
            // reset.
            eggOrgPositions[i] = thisOne.transform.localPosition;
            thisOne.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            float scale = Random.Range(0.5f, 0.8f);
            thisOne.transform.localScale = new Vector3(scale, scale, 0);
            thisOne.sprite = possiblePlushies[Random.Range(0, possiblePlushies.Length)];
        }
        // Runs the reset once, so the controls start idle and the first prize starts transparent.
        ResetClawMachine();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The action is looked up by name in the project-wide actions each time the panel is
        // enabled. A name that is not found gives null, which UsingGamepad handles.
        leftStickAction = InputSystem.actions.FindAction("Left Stick");
    }

    /// <summary>
    /// Returns the machine to its state before any drop: no movement, no armed drop, prizes back at
    /// their spawn points, music off and the push button drawn up.
    /// </summary>
    public void ResetClawMachine()
    {
        AllowButtonPress = false;
        ResetClawPosition = false;

        Image eggImage = null;
        for (int i = 0; i < Eggs.Length; i++)
        {
            Eggs[i].color = new Color(1f, 1f, 1f, 1);
        }
        for (int i = 0; i < eggOrgPositions.Length; i++)
        {
            // Prize i lives at child i + 5, matching the order in which Awake filled
            // eggOrgPositions.
            Image egg = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();
            egg.transform.localPosition = eggOrgPositions[i];
            egg.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            float scale = Random.Range(0.5f, 0.8f);
            egg.transform.localScale = new Vector3(scale, scale, 0);
            egg.sprite = possiblePlushies[Random.Range(0, possiblePlushies.Length)];
            // Colliders stay off until a prize is grabbed, and only the grabbed prize's collider
            // is turned on.
            egg.GetComponent<CircleCollider2D>().enabled = false;
            if (i == 0)
            {
                eggImage = egg;
            }
        }
        // Prize 0 becomes transparent. UpdateJoystick derives the color of every other prize from
        // prize 0, so this alpha drives the fade of all of them.
        eggImage.color = new Color(
            eggImage.color.r,
            eggImage.color.g,
            eggImage.color.b,
            0
        );
        if (isMusicPlaying)
        {
            AudioManager.GetInstance().StopMusic();
            isMusicPlaying = false;
        }
        HandleMask.color = new Color(
            HandleMask.color.r,
            HandleMask.color.g,
            HandleMask.color.b,
            1
        );

        // The background takes raycasts again; each drop path turns this off.
        MachineBackground.raycastTarget = true;
        PushButtonDown.transform.localScale = new Vector3(1, 1, 1);
        PushButtonUp.SetActive(true);
        DropEggEarly = false;
    }

    private void OnDisable()
    {
        ResetClawMachine();
        leftStickAction = null;
    }

    /// <summary>
    /// Button-driven drop: the grab is decided right away with a 30-unit window; a grab completes
    /// the task a second later, and only when nothing was grabbed does ProcessWin run one second
    /// later through CloseDelay.
    /// </summary>
    public void PressButton()
    {
        if (AllowButtonPress)
        {
            ResetClawPosition = false;
            AllowButtonPress = false;
            GetComponent<EagletonClawMachine_Audio>().victimGetSound.Play();
            if (isMusicPlaying)
            {
                AudioManager.GetInstance().StopMusic();
                isMusicPlaying = false;
            }
            PushButtonDown.transform.localScale = new Vector3(0.95f, 0.95f, 1);
            PushButtonUp.SetActive(false);

            Image successEgg = null;
            // 10000 marks that no prize has matched yet, and it is passed to
            // HasSameParentColliders together with the still-null successEgg.
            int successIndex = 10000;
            for (int i = 0; i < eggOrgPositions.Length; i++)
            {
                Image egg = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();

                if (successEgg == null)
                {
                    // The match window is a rounded x within 30 of the claw and a y no more than
                    // 25 above it. With the claw at x 100, y -200, a prize at x 128, y -210
                    // matches, but one at x 131 does not. The first prize by index wins, because
                    // the outer null check skips every later prize.
                    if (Mathf.RoundToInt(egg.transform.localPosition.x) >= Mathf.RoundToInt(Joystick.localPosition.x - 30) &&
                    Mathf.RoundToInt(egg.transform.localPosition.x) <= Mathf.RoundToInt(Joystick.localPosition.x + 30) &&
                    egg.transform.localPosition.y <= Joystick.localPosition.y + 25)
                    {
                        if (HasSameParentColliders(successEgg, egg, successIndex, i))
                        {
                            successEgg = egg;
                            successIndex = i;
                        }
                    }
                }
            }
            if (successEgg != null)
            {
                AudioManager.GetInstance().PlaySound("Success_Eagleton");
                successEgg.GetComponent<CircleCollider2D>().enabled = true;

                // Assigning parent keeps the world position, so the local position is reset right
                // after to place the prize under the claw.
                successEgg.transform.parent = ClawParent;
                successEgg.transform.localPosition = new Vector3(0, 110, 0);
                // The grabbed prize was appended last, so moving child 0 out childCount - 1 times
                // sends every earlier child of ClawParent up to ClawParent's parent. This leaves
                // the prize as the only child. With 3 children, count is 2 and the first two
                // children move out.
                int count = ClawParent.childCount - 1;
                for (int i = 0; i < count; i++)
                {
                    ClawParent.GetChild(0).parent = successEgg.transform.parent.parent;
                }
                // The final y is ClawParent's own local y minus 59, so the height at which the
                // prize is held follows where the claw parent sits.
                successEgg.transform.localPosition = new Vector3(0, ClawParent.localPosition.y - 59f, 0);
            }

            MachineBackground.raycastTarget = false;

            ClawAnimation.SetTrigger("Drop");

            // When nothing was grabbed, ProcessWin later retests with its wider 35-unit window.
            // That test may still lift a prize, or it drops one to the floor.
            StartCoroutine(successEgg == null ? CloseDelay() : Done(1f));
        }
    }
    private void Update()
    {
        // Interact is read through the legacy input manager, unlike the stick and mouse reads
        // below.
        if (Input.GetButtonDown("Interact"))
        {
            // Unlike PressButton, this drop resolves the grab at once through ProcessWin, and it
            // also locks joystick dragging and the Button component.
            if (AllowButtonPress)
            {
                ClawAnimation.SetTrigger("Drop");
                ProcessWin();
                if (isMusicPlaying)
                {
                    AudioManager.GetInstance().StopMusic();
                    isMusicPlaying = false;
                }
                ResetClawPosition = false;
                AllowButtonPress = false;
                GetComponent<EagletonClawMachine_Audio>().victimGetSound.Play();
                Joystick.GetComponent<InteractableDraggable>().allowDrag = false;
                GetComponent<Button>().interactable = false;
                MachineBackground.raycastTarget = false;
                PushButtonDown.transform.localScale = new Vector3(0.95f, 0.95f, 1);
                PushButtonUp.SetActive(false);
            }
            else if (!DropEggEarly)
            {
                // A press made before drops are allowed is remembered, so that ProcessWin skips
                // its height test.
                DropEggEarly = true;
            }
        }
        // The claw moves only after EnableClawMachineMovement has set ResetClawPosition, and only
        // while no drop is armed.
        if (ResetClawPosition && !AllowButtonPress)
        {
            float _inputValue;
            // Stick input takes priority; otherwise the mouse is read, and one UpdateJoystick call
            // applies either.
            if (!UsingGamepad(out _inputValue))
            { UsingMouse(out _inputValue); }
            UpdateJoystick(_inputValue);
        }
    }

    /// <summary>
    /// Reports the stick's x once it leaves a 0.1 dead zone and switches the helper to gamepad
    /// state. Otherwise it returns false with -1000, the no-input marker that UpdateJoystick checks
    /// for.
    /// </summary>
    private bool UsingGamepad(out float _inputValue)
    {
        if (leftStickAction != null && Mathf.Abs(leftStickAction.ReadValue<Vector2>().x) > 0.1f)
        {
            _inputValue = leftStickAction.ReadValue<Vector2>().x;
            gamepadTaskHelper.SetGamepadState();
            return true;
        }
        _inputValue = -1000;
        return false;
    }

    private void UsingMouse(out float _inputValue)
    {
        float value;
        // Input counts only on frames where the mouse moved more than 0.1 pixels on x, so a still
        // mouse yields -1000 and the claw stops.
        if (System.Math.Abs(Mouse.current.delta.ReadValue().x) > 0.1f)
        {
            // This is the x part of a unit vector from the handle mask's anchored position to the
            // pointer, so the value stays within -1..1.
            Vector2 normalized = (Mouse.current.position.ReadValue() - HandleMask.rectTransform.anchoredPosition).normalized;
            value = normalized.x;
            // While the button is held, input snaps to full speed: +1 if that x exceeds
            // MouseHoldDownPos.x, otherwise -1.
            if (Mouse.current.leftButton.isPressed)
            {
                if (value > MouseHoldDownPos.x)
                {
                    value = 1f;
                }
                else
                {
                    value = -1f;
                }
            }
            _inputValue = value;
        }
        else
        {
            _inputValue = -1000;
        }
    }

    private void UpdateJoystick(float _input)
    {
        int inputValue = Mathf.RoundToInt(_input);
        // Real inputs lie within -1..1 and never round to -1000, so this check separates movement
        // from the no-input marker.
        if (inputValue != -1000)
        {
            // With Speed 300, input 1 and a 0.02 s frame, x grows by 6, and the clamp keeps it
            // within -444..444.
            Joystick.localPosition = new Vector3(
            Mathf.Clamp(Joystick.localPosition.x + (_input * Speed * Time.deltaTime), (MinX), (MaxX)),
            Joystick.localPosition.y,
            0
        );
            // The music starts on the first frame with movement and stops on the first frame
            // without input.
            if (!isMusicPlaying)
            {
                AudioManager.GetInstance().PlayMusic("Eagleton_Clawmachine");
                isMusicPlaying = true;
            }

            Image eggImage = null;
            for (int i = 0; i < eggOrgPositions.Length; i++)
            {
                if (i == 0)
                {
                    eggImage = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();
                    // Within 25 units of either limit (x above 419 or below -419), prize 0 fades
                    // out at one alpha unit per second; elsewhere it fades back in.
                    if (Joystick.transform.localPosition.x > (MaxX - 25) ||
                        Joystick.transform.localPosition.x < (MinX + 25))
                    {
                        eggImage.color = new Color(
                            eggImage.color.r,
                            eggImage.color.g,
                            eggImage.color.b,
                            Mathf.Clamp(eggImage.color.a - Time.deltaTime, 0, 1)
                        );
                    }
                    else
                    {
                        eggImage.color = new Color(
                            eggImage.color.r,
                            eggImage.color.g,
                            eggImage.color.b,
                            Mathf.Clamp(eggImage.color.a + Time.deltaTime, 0, 1)
                        );
                    }
                }
                else
                {
                    // The other prizes copy prize 0's rgb and its already updated alpha with one
                    // more step applied, so all prizes fade together, one step ahead of prize 0.
                    Image egg = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();
                    if (Joystick.transform.localPosition.x > (MaxX - 25) ||
                        Joystick.transform.localPosition.x < (MinX + 25))
                    {
                        egg.color = new Color(
                            eggImage.color.r,
                            eggImage.color.g,
                            eggImage.color.b,
                            Mathf.Clamp(eggImage.color.a - Time.deltaTime, 0, 1)
                        );
                    }
                    else
                    {
                        egg.color = new Color(
                            eggImage.color.r,
                            eggImage.color.g,
                            eggImage.color.b,
                            Mathf.Clamp(eggImage.color.a + Time.deltaTime, 0, 1)
                        );
                    }
                }
            }
        }
        else
        {
            // With no input this frame, the music stops and every prize fades toward transparent
            // at one unit per second.
            if (isMusicPlaying)
            {
                AudioManager.GetInstance().StopMusic();
                isMusicPlaying = false;
            }
            for (int i = 0; i < eggOrgPositions.Length; i++)
            {
                if (i == 0)
                {
                    Image egg = transform.GetChild(0).GetChild(0).GetChild(i+5).GetComponent<Image>();
                    egg.color = new Color(
                        egg.color.r,
                        egg.color.g,
                        egg.color.b,
                        Mathf.Clamp(egg.color.a - Time.deltaTime, 0, 1)
                    );
                }
                else
                {
                    Image egg = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();
                    egg.color = new Color(
                        egg.color.r,
                        egg.color.g,
                        egg.color.b,
                        Mathf.Clamp(egg.color.a - Time.deltaTime, 0, 1)
                    );
                }
            }
        }
    }

    /// <summary>
    /// Resolves a drop with a 35-unit window. A matched prize is lifted into the claw if Interact
    /// came early or if its y is above the claw's y minus 0.5. Otherwise the matched prize, or
    /// prize 4 when nothing matched, is placed on the floor at the claw's x.
    /// </summary>
    public void ProcessWin()
    {
        Image successEgg = null;
        int successIndex = 10000;
        for (int i = 0; i < eggOrgPositions.Length; i++)
        {
            Image egg = transform.GetChild(0).GetChild(0).GetChild(i + 5).GetComponent<Image>();

            if (successEgg == null)
            {
                if (Mathf.RoundToInt(egg.transform.localPosition.x) >= Mathf.RoundToInt(Joystick.localPosition.x - 35) &&
                Mathf.RoundToInt(egg.transform.localPosition.x) <= Mathf.RoundToInt(Joystick.localPosition.x + 35) &&
                egg.transform.localPosition.y <= Joystick.localPosition.y + 25)
                {
                    if (HasSameParentColliders(successEgg, egg, successIndex, i))
                    {
                        successEgg = egg;
                        successIndex = i;
                    }
                }
            }
        }
        if (successEgg != null)
        {
            // With the claw at y -200, the window admits prizes up to y -175 and the lift needs a
            // y above -200.5. Only prizes in that 24.5-unit band rise, unless DropEggEarly is set.
            if (DropEggEarly || successEgg.transform.localPosition.y > Joystick.localPosition.y - 0.5f)
            {
                AudioManager.GetInstance().PlaySound("Success_Eagleton");
                successEgg.GetComponent<CircleCollider2D>().enabled = true;

                successEgg.transform.parent = ClawParent;
                successEgg.transform.localPosition = new Vector3(0, 110, 0);
                // This is the same reparenting as in PressButton, but the prize is held 58 below
                // ClawParent's y instead of 59.
                int count = ClawParent.childCount - 1;
                for (int i = 0; i < count; i++)
                {
                    ClawParent.GetChild(0).parent = successEgg.transform.parent.parent;
                }
                successEgg.transform.localPosition = new Vector3(0, ClawParent.localPosition.y - 58f, 0);
                // The prize held up in the claw: the task is done a second later.
                StartCoroutine(Done(1f));
            }
            else
            {
                // A matched prize that is not lifted goes to the floor line at y -274 under the
                // claw, with a new random spin.
                successEgg.transform.localPosition = new Vector3(Joystick.localPosition.x, -274, 0);
                successEgg.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            }

        }
        else
        {
            // successIndex changes only on a match, so this branch runs whenever nothing matched,
            // and prize 4 (child 9) is the one dropped.
            if (successIndex == 10000)
            {
                successIndex = 4;
                Image egg = transform.GetChild(0).GetChild(0).GetChild(successIndex + 5).GetComponent<Image>();
                egg.transform.localPosition = new Vector3(Joystick.localPosition.x, -274, 0);
                egg.transform.localEulerAngles = new Vector3(0, 0, Random.Range(0, 360));
            }

        }
    }


    public void ResetClawPos()
    {
        ResetClawPosition = true;
    }

    /// <summary>
    /// Converts the panel's local position through the canvas camera into a screen point, stores it
    /// as the mouse hold reference and plays a random sound from the group.
    /// </summary>
    public void SetMousePosition()
    {
        MouseHoldDownPos = RectTransformUtility.WorldToScreenPoint(
            GetComponentInParent<Canvas>().worldCamera,
            GetComponent<RectTransform>().localPosition
        );
        sfx.PlayRandomSound();
    }

    public void ReleaseMouseButton()
    {
        MouseHoldDownPos = Vector2.zero;
    }
    public void OnGamepadConnected() { }
    public void OnGamepadDisconnected() { }

    public void OnGamepadSelect(int index, GamepadHelper item) { }

    public void OnGamepadDisconnect() { }

    /// <summary>
    /// Arms claw movement: Update starts reading input, the mouse hold reference is taken and the
    /// gamepad helper is told the left stick is in use.
    /// </summary>
    public void EnableClawMachineMovement()
    {
        ResetClawPos();
        SetMousePosition();
        gamepadTaskHelper.leftStickActive = true;
    }

    /// <summary>
    /// Delays ProcessWin by one second after a drop from PressButton.
    /// </summary>
    private System.Collections.IEnumerator CloseDelay()
    {
        yield return new WaitForSeconds(1f);
        ProcessWin();
    }
}
