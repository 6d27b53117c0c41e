/*
 * A lock-breaking task panel. The player moves a rock into the lock, either by dragging it through
 * a DraggableItem from the base class or with the gamepad's right stick. Each time the rock enters
 * the trigger, the lock advances to its next sprite and offset. The lock also advances by itself
 * every three seconds. The panel finishes by asking the local player to run an OpenChest command,
 * playing a sound and deactivating itself. lockSpriteIndex is set to zero only in Awake, so
 * OnEnable places the lock at whatever stage it last reached.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class SmashChestLock : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    #region Variables

    [SerializeField] private Rigidbody2D rock;
    [SerializeField] private Image lockImage;
    [SerializeField] private Sprite[] lockSprites;
    /// <summary>
    /// Indexed in step with lockSprites, so it needs at least as many entries as there are lock
    /// sprites.
    /// </summary>
    [SerializeField] private Vector3[] lockOffsets;
    [SerializeField] private Image backgroundImage;
    [SerializeField] private Sprite[] backgroundSprites;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] private Image[] birds;
    [SerializeField] private GameObject mask;

    private bool areThereBirds => false;
    private Vector3[] birdPositions;
    private int lockSpriteIndex;
    private float openTimer;
    private DraggableItem rockItem;
    private Vector2 rockVelocity;
    private Vector2 rockLocal;
    private float _delta;

    #endregion

    #region UnityFunctions

    protected override void Awake()
    {
        base.Awake();
        lockSpriteIndex = 0;
        lockImage.sprite = lockSprites[lockSpriteIndex];
        lockImage.SetNativeSize();
        // The integer overload of Random.Range excludes its upper bound, so any background index
        // from 0 to Length-1 can be picked each time Awake runs.
        backgroundImage.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
        backgroundImage.SetNativeSize();
        // Registers the rock's RectTransform with the base panel's drag handling, passing
        // ReleaseRock as its callback; PickupRock and ReleaseRock work through this item.
        rockItem = PrepareItem(rock.GetComponent<RectTransform>(), ReleaseRock);
        // areThereBirds is constant false, so the mask is always switched off.
        mask.SetActive(areThereBirds);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        rock.transform.localPosition = new Vector3(0, -170, 0);
        // Uses the stored stage index, which OnEnable does not reset, so the lock's offset matches
        // the sprite it already shows.
        lockImage.rectTransform.localPosition = lockOffsets[lockSpriteIndex];

        rock.linearVelocity = Vector2.zero;
        rock.angularVelocity = 0;

        openTimer = 0;
        _delta = 0;
        // Ends any drag left over from a previous opening so the rock starts out free.
        ReleaseRock();
    }

    private void OnDisable()
    {
        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.RemoveGamepadCursorListener(this);
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this accumulates physics
        // time and the bird step runs about once per 0.03 seconds.
        _delta += Time.deltaTime;

        if (_delta > 0.03f)
        {
            if (areThereBirds) ShowAndMoveBirds();
            _delta = 0;
        }
    }

    private void Update()
    {
        if (lockSpriteIndex < lockSprites.Length - 1)
        {
            openTimer += Time.deltaTime;
            // A hit resets openTimer in DamageLock, so this advance only happens after three
            // seconds without a hit.
            if (openTimer > 3)
            {
                lockImage.sprite = lockSprites[++lockSpriteIndex];
                lockImage.SetNativeSize();
                lockImage.rectTransform.localPosition = lockOffsets[lockSpriteIndex];
                openTimer = 0;

                // The timer path ends at index 2 whatever the array length. For example, with four
                // sprites it opens the chest after six idle seconds, while DamageLock only
                // finishes at index 3.
                if (lockSpriteIndex >= 2)
                {
                    LobbyPlayerBase.localPlayer.RequestCommandLocalPlayer(new LobbyCommands.OpenChest
                        { Success = true });
                    // Keeps the sound and deactivation to the case where the panel is still shown.
                    if (gameObject != null && gameObject.activeInHierarchy)
                    {
                        sfx.Play();
                        gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    private void ShowAndMoveBirds()
    {
        for (var i = 0; i < birds.Length; i++)
        {
            birds[i].rectTransform.localPosition = birdPositions[i];
            // Each step moves a bird 500 units right, with a vertical sine wobble based on its x
            // position; past the panel's right edge plus 30 it wraps to the left edge minus 30.
            birdPositions[i] += new Vector3(500.0f, Mathf.Sin((1350 - birdPositions[i].x) / 50.0f) * 2);

            // Loop the birds
            var p = MainCanvas.Instance.TaskPanelRectTransform.rect;


            if (birdPositions[i].x >= p.xMax + 30)
            {
                birdPositions[i] = new Vector3(p.xMin - 30, birds[i].rectTransform.localPosition.y);
                birds[i].rectTransform.localPosition = birdPositions[i];
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Only the rock's body counts; any other collider entering the trigger is ignored.
        if (collider.attachedRigidbody != rock) return;
        // No hit counts once the final sprite is shown, which keeps DamageLock from indexing past
        // lockSprites.
        if (lockSpriteIndex >= lockSprites.Length - 1)
            return;

        rock.linearVelocity = rockVelocity * -1;
        sfx.Play();
        DamageLock();
    }

    #endregion

    private void DamageLock()
    {
        lockSpriteIndex++;
        lockImage.sprite = lockSprites[lockSpriteIndex];
        lockImage.SetNativeSize();
        lockImage.rectTransform.localPosition = lockOffsets[lockSpriteIndex];
        openTimer = 0;

        // Hits finish only at the last sprite, unlike the timer path in Update.
        if (lockSpriteIndex >= lockSprites.Length - 1)
        {
            LobbyPlayerBase.localPlayer.RequestCommandLocalPlayer(new LobbyCommands.OpenChest { Success = true });
            if (gameObject != null && gameObject.activeInHierarchy)
            {
                sfx.Play();
                gameObject.SetActive(false);
            }
        }
    }

    public void PickupRock()
    {
        // The drag starts from the rock's current screen position, converted through the scene
        // camera, so the rock does not jump to the pointer.
        rockItem.BeginDrag(RectTransformUtility.WorldToScreenPoint(CameraSystem.Instance.Camera, rockItem.transform
            .position));
    }

    public void ReleaseRock()
    {
        rockItem.EndDrag();
    }

    #region IGamepadCursor

    public void OnGamepadConnected()
    {
        GamepadCursor.AddGamepadCursorListener(this);
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        // Nothing is released when the panel itself is closing.
        if (!closingPanel)
            ReleaseRock();
    }

    public void OnGamepadUpdate()
    {
        // The right stick moves the rock directly, at up to 2400 canvas units per second on each
        // axis, without going through the drag item.
        rock.transform.localPosition += new Vector3(Gamepad.current.rightStick.x.value * Time.deltaTime * 2400,
            Gamepad.current.rightStick.y.value * Time.deltaTime * 2400);
    }

    #endregion
}
