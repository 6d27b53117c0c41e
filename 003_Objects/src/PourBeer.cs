/*
 * Lets the player tilt a jug over glasses to fill them. Each frame, Update on mouse or
 * OnGamepadUpdate on gamepad scans glassTriggers for the first unfinished glass whose pivot lies
 * inside the jug trigger, whose rect holds the jug trigger's pivot, and which is under the
 * pointer; the result goes to SetPouring. SetPouring switches the stream, the jug fill top, the
 * pour sound and the glass's children. When pouring stops it calls FinishPouring, which hides the
 * glass, records it and calls CompleteTask once every glass is recorded. targetedGlass,
 * finishedGlasses and lastPourStateChange are shared by these methods and reset in OnEnable.
 */
using System.Collections.Generic;
using TMPro;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Panel where the jug is dragged over each glass to fill it; it completes (and closes) once every glass trigger is
/// finished.
/// </summary>
public class PourBeer : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    [SerializeField] private GameObject jug;
    [SerializeField] private GameObject stream;

    [SerializeField] private Image jugImage;
    [SerializeField] private Transform jugTrigger;

    [SerializeField] private RectTransform[] glassTriggers;
    [SerializeField] private RectTransform[] glassFills;

    [SerializeField] private SfxGroup sfx;

    [SerializeField] private GameObject jugFillTop;

    [SerializeField] private GameObject glassAnchor;


    // Jug
    private DraggableItem jugItem;
    /// <summary>
    /// World position of the jug image, captured in Awake after setup. OnEnable and the lower-left
    /// snap in Update put the jug back here.
    /// </summary>
    private Vector3 jugStart;

    // Pour
    private bool isPouring;
    /// <summary>
    /// Glass currently poured into, or null. SetPouring uses it to know which glass to finish when
    /// pouring stops.
    /// </summary>
    private GameObject targetedGlass;
    /// <summary>
    /// Real time of the last applied pour state change, used by SetPouring to drop a change that
    /// arrives at nearly the same moment.
    /// </summary>
    private float lastPourStateChange;
    /// <summary>
    /// Glasses already filled. The list is recreated empty in each OnEnable, and its glasses are
    /// skipped by both overlap scans.
    /// </summary>
    private List<GameObject> finishedGlasses;

    protected override void Awake()
    {
        base.Awake();

        jugItem = new DraggableItem(jugImage);
        setupDraggableItem(jugItem, jugImage.rectTransform,
            new Rect(0f, 0f, Screen.width, Screen.height),
            new Rect(1500f,
            Screen.currentResolution.height - GetComponent<RectTransform>().position.y - jugItem.before.height,
            jugItem.before.width * 1.8f,
            jugItem.before.height * 2f));
        jugItem.afterNoDragSize = new Vector2(320f, 360f);
        jugItem.afterSizeAdjust = new Vector2(jugItem.afterSizeAdjust.x, -0.02f);

        jugStart = jugImage.rectTransform.position;
        addDragToClickPosition(jugImage.rectTransform, jugItem);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        isPouring = false;
        lastPourStateChange = 0;
        finishedGlasses = new List<GameObject>();
        stream.SetActive(false);

        jugFillTop.SetActive(false);

        // Jug
        jugImage.rectTransform.position = jugStart;
        jugItem.ApplyBeforeTransform(jugImage.rectTransform);
        jugItem.allowMouseMovement = true;

        // Glasses
        foreach (RectTransform r in glassTriggers)
        {
            r.gameObject.SetActive(true);
        }

        // Fills and their first child start hidden each time the panel opens.
        foreach (RectTransform r in glassFills)
        {
            r.gameObject.SetActive(false);
            r.GetChild(0).gameObject.SetActive(false);
        }

        if (gamepadCursor != null)
        {
            gamepadCursor.OnBeginGamepadInteraction(jug.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 80f), this);
            jugItem.allowGamepadMovement = true;
            // Places the jug image at its gamepad offset from the jug for the current grab state.
            ChangPotGrabbedState(jugItem.gamepadDragging);
        }

        InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
        InputDeviceManager.OnInputDeviceChanged += OnInputDeviceChanged;
    }

    private void OnDisable()
    {
        if (gamepadCursor != null)
        {
            gamepadCursor.OnEndGamepadInteraction();
            jugItem.allowGamepadMovement = false;
        }

        InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
    }

    // Update is called once per frame
    void Update()
    {
        if (InputDeviceManager.DeviceType != InputDevice.Gamepad)
        {
            if (gamepadCursor != null)
            {
                if (jugItem.dragging)
                {
                    gamepadCursor.Lock(jugItem.dragOffset + new Vector2(-70f, 80f));
                }
                else
                {
                    gamepadCursor.Unlock();
                }
            }

            // isPouring is recomputed from scratch each frame, and the break means only the first
            // matching glass pours.
            isPouring = false;
            foreach (RectTransform glass in glassTriggers)
            {
                // Overlap must hold both ways: the glass pivot inside the jug trigger and the jug
                // trigger pivot inside the glass.
                if (PointContainedByRect(jugTrigger.GetComponent<RectTransform>(), glass.position)
                    && PointContainedByRect(glass.GetComponent<RectTransform>(), jugTrigger.position)
                    && !finishedGlasses.Contains(glass.gameObject))
                {
                    // Determine if the mouse is hovering over the current glass being poured into.
                    if (RectTransformUtility.RectangleContainsScreenPoint(glass.GetComponent<RectTransform>(), Input.mousePosition))
                    {
                        isPouring = true;
                        SetPouring(isPouring, glass.gameObject);
                        break;
                    }
                }
            }
            // With no match, pouring is turned off, which finishes any glass that was being poured
            // into.
            if (!isPouring)
                SetPouring(false, null);


            RectTransform jugTransXform = jugImage.rectTransform;
            // A jug dragged into the lower-left region, with anchored x below 600 and y below 200,
            // snaps back to its start.
            if (jugTransXform.anchoredPosition.x < 600 && jugTransXform.anchoredPosition.y < 200)
                jugTransXform.position = jugStart;

            // The jug graphic follows the drag item's after position. Rotation is reset here so
            // the -30 tilt below is applied fresh each frame instead of adding up.
            jug.transform.localPosition = jugItem.after.anchoredPosition;
            jug.transform.localRotation = Quaternion.identity;

            if (gamepadCursor != null)
            {
                // When the jug is not dragged, the locked cursor follows it, 80 units above its
                // anchored position.
                if (!jugItem.dragging)
                    gamepadCursor.UpdateLockedPos(jug.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 80));

                ChangPotGrabbedState(jugItem.gamepadDragging);
            }
        }

        // Rotate adds to the rotation. Localrotation is reset on the mouse path above; on
        // gamepad the tilt is reset and applied in OnGamepadUpdate instead.
        float jugRot = jugItem.dragging && InputDeviceManager.DeviceType != InputDevice.Gamepad ? -30 : 0;
        jug.transform.Rotate(new Vector3(0.0f, 0.0f, jugRot), Space.Self);

    }

    /// <summary>
    /// Returns early if the glass is already inactive, so a glass is not recorded twice. Otherwise
    /// it hides the glass, records it and detaches glassAnchor before checking whether every glass
    /// is finished.
    /// </summary>
    private void FinishPouring()
    {
        if (targetedGlass.activeSelf == false)
            return;

        targetedGlass.SetActive(false);
        finishedGlasses.Add(targetedGlass);
        glassAnchor.transform.SetParent(null);

        if (glassTriggers.Select(x => x.gameObject).All(finishedGlasses.Contains))
            CompleteTask();
    }

    /// <summary>
    /// Trace for one glass A: a call with (true, A) sets targetedGlass to A, shows its children and
    /// parents glassAnchor under it. A later (false, null) stops the stream and sound, hides A's
    /// first child, finishes A and clears targetedGlass. Any stop finishes the targeted glass,
    /// however brief the pour.
    /// </summary>
    private void SetPouring(bool shouldPour, GameObject glass)
    {
        // An inactive glass cannot be poured into.
        if (glass != null && glass.activeSelf == false)
            shouldPour = false;

        // shouldpour false && targetedglass == null => poured sufficiently
        if (targetedGlass == null && shouldPour == false)
            return;

        // Of two calls at approximately the same real time, only the first applies its change.
        if (Mathf.Approximately(Time.realtimeSinceStartup, lastPourStateChange))
            return;

        stream.SetActive(shouldPour);
        jugFillTop.SetActive(shouldPour);

        // The sound is started or stopped only on a change, so it is not restarted every frame.
        if (shouldPour && sfx.IsPlaying("Pour") == false)
            sfx.Play("Pour");
        else if (!shouldPour && sfx.IsPlaying("Pour") == true)
            sfx.Stop("Pour");

        if (!shouldPour && targetedGlass != null)
        {
            targetedGlass.transform.GetChild(0).gameObject.SetActive(false);
            FinishPouring();
        }

        if (glass != null && glass.activeSelf == false)
        {
            targetedGlass = null;
            return;
        }

        // Moving straight to another glass restores the previous one as active and hides its first
        // child.
        if (targetedGlass != null && targetedGlass != glass)
        {
            targetedGlass.SetActive(true);
            targetedGlass.transform.GetChild(0).gameObject.SetActive(false);
        }
        targetedGlass = glass;

        if (targetedGlass != null)
        {
            targetedGlass.SetActive(true);
            var kids = targetedGlass.transform.childCount;
            // All children follow shouldPour, so they are shown while pouring and hidden
            // otherwise.
            for (int i = 0; i < kids; i++)
            {
                targetedGlass.transform.GetChild(i).gameObject.SetActive(shouldPour);
            }
        }

        lastPourStateChange = Time.realtimeSinceStartup;

        if (targetedGlass != null)
        {
            // glassAnchor goes under the targeted glass's second child, so each glass needs at
            // least two children.
            glassAnchor.transform.SetParent(targetedGlass.transform.GetChild(1));
        }
    }

    /// <summary>
    /// Treats rect.position as the lower-left corner and extends it by the rect size, with
    /// inclusive edges. Example: position (100, 50) and size 40 x 60 contain (140, 110) but not
    /// (141, 110).
    /// </summary>
    private bool PointContainedByRect(RectTransform rect, Vector3 point)
    {
        bool xCollide = (rect.position.x <= point.x) && ((rect.position.x + rect.rect.size.x) >= point.x);
        bool yCollide = (rect.position.y <= point.y) && ((rect.position.y + rect.rect.size.y) >= point.y);

        return xCollide && yCollide;
    }

    /// <summary>
    /// Acts only on gamepad: places the jug image at the jug's position plus (-5, 10) when grabbed
    /// and (0, 80) otherwise.
    /// </summary>
    public void ChangPotGrabbedState(bool grabbed)
    {
        if (InputDeviceManager.DeviceType == InputDevice.Gamepad)
        {
            Vector3 offset = grabbed == true ? new Vector3(-5.0f, 10f, 0.0f) : new Vector3(0.0f, 80f, 0.0f);
            jugImage.rectTransform.localPosition = jug.transform.localPosition + offset;
        }
    }

    public void OnGamepadConnected()
    {
        gamepadCursor.OnBeginGamepadInteraction(jug.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 80f), this);
        jugItem.allowGamepadMovement = true;
        ChangPotGrabbedState(jugItem.gamepadDragging);
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        gamepadCursor.OnEndGamepadInteraction();
        jugItem.allowGamepadMovement = false;
    }

    public void OnGamepadUpdate()
    {
        if (InputDeviceManager.DeviceType == InputDevice.Gamepad)
        {
            if (jugItem.gamepadDragging)
            {
                gamepadCursor.Lock(jugItem.dragOffset + new Vector2(-90f, 145f));
            }
            else
            {
                gamepadCursor.Unlock();
            }

            // Same glass scan as the mouse path in Update, run here for gamepad input.
            isPouring = false;
            foreach (RectTransform glass in glassTriggers)
            {
                if (PointContainedByRect(jugTrigger.GetComponent<RectTransform>(), glass.position)
                    && PointContainedByRect(glass.GetComponent<RectTransform>(), jugTrigger.position)
                    && !finishedGlasses.Contains(glass.gameObject))
                {
                    // Determine if the mouse is hovering over the current glass being poured into.
                    if (RectTransformUtility.RectangleContainsScreenPoint(glass.GetComponent<RectTransform>(), Input.mousePosition))
                    {
                        isPouring = true;
                        SetPouring(isPouring, glass.gameObject);
                        break;
                    }
                }
            }
            if (!isPouring)
                SetPouring(false, null);
            jug.transform.localRotation = Quaternion.identity;
        }
        // Tilts -30 degrees about z while dragged by gamepad, and not at all otherwise.
        float jugRot = jugItem.gamepadDragging ? -30 : 0;
        jug.transform.Rotate(new Vector3(0.0f, 0.0f, jugRot), Space.Self);
    }
}
