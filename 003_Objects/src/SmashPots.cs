/*
 * A pot-smashing task panel. PickupPot lets the player carry a pot, by pointer or right stick,
 * inside a clamped area of the task panel. When the held pot hits another pot, the other pot
 * breaks into pieces that fly off and disappear after three seconds. When a free pot hits an
 * object tagged MasterPiece, progress is reported and the emerald shows for three seconds. Up to
 * four pots then reappear with a poof, and every pot image gains a quarter of vertical fill,
 * hiding once it is full. Awake files each pot's child bodies into a 24-slot piece table that the
 * parallel piece arrays index in step.
 */
using System;
using System.Collections;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class SmashPots : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    /// <summary>
    /// Pot order matters: Awake gives pot i its own block of piece slots, and the respawn code only
    /// picks among indices 0 to 3.
    /// </summary>
    [Separator("Refs", true)] [SerializeField] private Image[] pots;
    [SerializeField] private GameObject emerald;
    [SerializeField] private GameObject poofPrefab;
    [SerializeField] private SfxGroup sfx;

    /// <summary>
    /// When set, a pot broken by the held pot gets its gravity scale replaced by gravityScale.
    /// </summary>
    [Separator("Optional", true)] [SerializeField]
    private bool forceGravityScale;

    [SerializeField] private float gravityScale;

    private Rigidbody2D heldPot;
    private PolygonCollider2D heldPotCollider;
    private RectTransform heldPotRect;
    /// <summary>
    /// Used both as the held pot's throw speed, which sets its tilt in FixedUpdate, and as the
    /// impulse given to broken pieces in BreakPot.
    /// </summary>
    private Vector2 releaseVelocity;
    private Vector2 lastMousPos;
    private Vector2[] potLocalPositions;
    private Collider2D[] potColliders;
    private Collider2D[] potPieces;
    private Vector2[] pieceLocalPositions;
    private float[] pieceEnableTimes;
    private Image[] pieceImages;
    private bool isFalling;
    private bool emeraldFound;

    protected override void Awake()
    {
        base.Awake();
        // The 24 slots are split into three blocks of potPieces.Length / 3 = 8, one block per pot
        // index. For example, pot 1 fills slots 8 to 15 in order.
        potPieces = new Collider2D[24];
        pieceLocalPositions = new Vector2[potPieces.Length];
        pieceEnableTimes = new float[potPieces.Length];
        pieceImages = new Image[potPieces.Length];
        var potList = pots.ToList();
        foreach (var image in pots)
        {
            var pieces = image.GetComponentsInChildren<Rigidbody2D>(true);
            foreach (var piece in pieces)
            {
                var i = potList.IndexOf(image);
                var p = potPieces.Length / 3 * i;
                // Moves to the next free slot inside this pot's block; reaching the start of the
                // next block means the pot has more than eight pieces.
                while (p < potPieces.Length && potPieces[p] != null)
                    p++;
                if (p >= (i + 1) * (potPieces.Length / 3))
                {
                    Debug.LogError("Not enough pieces for the amount of pot parts.");
                    continue;
                }

                potPieces[p] = piece.GetComponent<Collider2D>();
                // Pieces start without colliders; EnableOrDisablePiece turns them on when their
                // pot breaks.
                potPieces[p].enabled = false;
                // The start position is kept so BreakPot can put a piece back on its pot before
                // launching it again.
                pieceLocalPositions[p] = piece.transform.localPosition;
                pieceImages[p] = piece.GetComponent<Image>();
            }
        }

        potColliders = new Collider2D[pots.Length];
        for (var i = 0; i < pots.Length; i++)
            potColliders[i] = pots[i].GetComponent<Collider2D>();
        potLocalPositions = new Vector2[pots.Length];
        for (var i = 0; i < pots.Length; i++)
            potLocalPositions[i] = pots[i].transform.localPosition;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        isFalling = false;
        emeraldFound = false;
        emerald.SetActive(false);
        for (var i = 0; i < pots.Length; ++i)
        {
            pots[i].transform.localPosition = potLocalPositions[i];
            pots[i].enabled = true;
            potColliders[i].enabled = true;
        }

        // Clears any vertical fill left from MasterPiece hits, so each pot starts unfilled and in
        // Simple mode.
        foreach (var pot in pots)
        {
            pot.type = Image.Type.Simple;
            pot.fillAmount = 0;
        }

        foreach (var pieceImage in pieceImages)
            if (pieceImage != null)
                pieceImage.enabled = true;

        heldPot = null;
    }

    private void OnDisable()
    {
        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.RemoveGamepadCursorListener(this);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // While isFalling is set, collisions do nothing at all.
        if (isFalling) return;

        var pot = other.otherRigidbody;
        // Plays the pot's own sound for any collision except one reported for the pot being
        // carried.
        if (heldPot != pot)
            pot.GetComponent<AudioSource>().Play();

        // Case one: a pot is carried and something else was struck, so the struck pot breaks.
        if (heldPot != null && pot != heldPot)
        {
            BreakPot(pot);
            if (forceGravityScale)
                pot.gravityScale = gravityScale;
        }
        else if (heldPot == null && other.gameObject.CompareTag("MasterPiece"))
        {
            ReleasePot();

            // Case two: nothing is carried and the other object is tagged MasterPiece. The pot is
            // released first, though ReleasePot returns at once here because heldPot is null.
            RequestMarkProgressLocalPlayer(0, 0);
            if (!emeraldFound)
            {
                emeraldFound = true;
                ClickEmerald();
            }

            var pieces = pot.GetComponentsInChildren<Rigidbody2D>(true);
            // Collects the names of this pot's pieces; only their count is used, as the number of
            // respawn attempts below.
            var IndicesToBeActivated = potPieces.Where(x => x != null && pieces.Contains(x.attachedRigidbody)).Select(v => v.name)
                .ToArray();
            if (IndicesToBeActivated != null && IndicesToBeActivated.Length > 0)
            {
                foreach (var index in IndicesToBeActivated)
                {
                    int i = 0;
                    bool found = false;
                    // Loops until a disabled pot is found among indices 0 to 3, and stops showing
                    // pots once all four are enabled; pots needs at least four entries.
                    if (pots.Take(4).All(p => p.enabled))
                        break;
                    while (!found)
                    {
                        i = Random.Range(0, 4);
                        if (!pots[i].enabled)
                            found = true;
                    }

                    // A respawned pot gets its image and collider back, so it can be hit and
                    // picked up again.
                    pots[i].enabled = true;
                    potColliders[i].enabled = true;
                    Instantiate(poofPrefab, pots[i].rectTransform.position, Quaternion.identity,
                        pots[i].transform.parent);
                    sfx.Play();
                }
            }

            sfx.Play();
            BreakPot(pot);

            foreach (var children in pots)
            {
                if (children.type == Image.Type.Simple)
                {
                    children.fillMethod = Image.FillMethod.Vertical;
                    children.type = Image.Type.Filled;
                }

                // Every pot gains a quarter of fill per MasterPiece hit. From the reset in
                // OnEnable, the first hit switches a pot to vertical fill at 0.25, and the fourth
                // reaches 1, which hides the pot and returns it to Simple.
                children.fillAmount += 0.25f;
                if (children.fillAmount >= 1)
                {
                    children.enabled = false;
                    children.type = Image.Type.Simple;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (heldPot == null) return;
        // Tilt target is the throw speed in degrees, halved when moving left and clamped to 0 to
        // 45. For example, a velocity of (-60, 0) aims for 30 degrees, and (60, 0) aims for 45.
        heldPot.transform.localRotation = Quaternion.Slerp(heldPot.transform.localRotation,
            Quaternion.Euler(0, 0, Mathf.Clamp(releaseVelocity.x < 0 ? releaseVelocity.magnitude * 0.5f :
                releaseVelocity.magnitude, 0, 45)), 1000 * Time.deltaTime);
        // Lerp and Slerp clamp their factor to 1, and 1000 times any step of a millisecond or more
        // is at least 1. So the tilt snaps to its target and the throw speed drops to zero within
        // one step.
        releaseVelocity = Vector2.Lerp(releaseVelocity, Vector2.zero, 1000 * Time.deltaTime);
        heldPot.transform.localPosition = ClampPosition(heldPot.transform.localPosition);
    }

    private void Update()
    {
        for (var i = 0; i < pieceEnableTimes.Length; i++)
        {
            // Each slot's countdown, set to 3 seconds in BreakPot, hands the piece back to
            // EnableOrDisablePiece with false once it runs out.
            if (pieceEnableTimes[i] > 0)
            {
                pieceEnableTimes[i] -= Time.deltaTime;
                if (pieceEnableTimes[i] <= 0)
                    EnableOrDisablePiece(i, false);
            }
        }
    }

    public void PickupPot(Rigidbody2D pot)
    {
        // Only one pot can be carried at a time, and none while dragging is blocked or isFalling
        // is set.
        if (!canDrag || isFalling || heldPot != null) return;

        heldPot = pot;

        heldPotCollider = heldPot.GetComponent<PolygonCollider2D>();
        // The carried pot becomes a trigger and kinematic, so it follows the pointer without being
        // pushed, yet collisions still reach OnCollisionEnter2D to break other pots.
        heldPotCollider.isTrigger = true;

        heldPotRect = heldPot.GetComponent<RectTransform>();

        heldPot.gravityScale = 0.005f;
        heldPot.bodyType = RigidbodyType2D.Kinematic;
        heldPot.velocity = Vector2.zero;

        releaseVelocity = Vector2.zero;

        lastMousPos = GetDragPosition();
        heldPotRect.localPosition = ClampPosition(lastMousPos);

        // Activates the first pot found inactive, which GetFirstPot has already made transparent
        // and set to a full radial fill.
        var firstPot = GetFirstPot();
        if (firstPot != null)
            firstPot.SetActive(true);

        // The gamepad listener is added only while a pot is carried and removed again in
        // ReleasePot.
        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.AddGamepadCursorListener(this);
    }

    public void ReleasePot()
    {
        if (heldPot == null) return;

        heldPot.bodyType = RigidbodyType2D.Dynamic;
        // A released pot falls under a gravity scale of 3.5 with its solid collider back.
        heldPot.gravityScale = 3.5f;
        heldPotCollider.isTrigger = false;
        heldPotCollider = null;

        heldPot = null;
        heldPotRect = null;

        if (LobbyPlayerBase.localMyGamepadCursor != null)
            GamepadCursor.RemoveGamepadCursorListener(this);
    }

    public void ClickEmerald()
    {
        // Hides the pots' colliders and piece images while the emerald is shown, then
        // ClickEmeraldDelay restores them three seconds later.
        if (isFalling) return;


        foreach (var collider in potColliders)
        {
            collider.enabled = false;
        }

        foreach (var image in pieceImages)
        {
            if (image != null)
                image.enabled = false;
        }


        emerald.SetActive(true);
        sfx.Play();
        StartCoroutine(ClickEmeraldDelay(3));
    }

    /// <summary>
    /// Converts the pointer's canvas-space position into the task panel's local space, where
    /// ClampPosition and the pot positions work.
    /// </summary>
    private Vector2 GetDragPosition()
    {
        var e = CanvasUtils.GetPointerPositionDeltaCanvasSpace();
        var a = CanvasUtils.CanvasPointToParentLocalPoint(new Vector2(e.x, e.y), Vector2.zero, Quaternion.identity,
            MainCanvas.Instance.Canvas, MainCanvas.Instance.TaskPanelRect);
        var v = CanvasUtils.ParentLocalVectorToLocalVector(default, a, default, default, default, default);
        return v;
    }

    /// <summary>
    /// Keeps a position within the panel rect: x from xMin+70 to xMax-130 and y from yMin+130 to
    /// yMax-130. For example, with xMin -500 and xMax 500, x = 450 becomes 370 and x = -480 becomes
    /// -430. NaN coordinates fall back to the last known pointer position.
    /// </summary>
    private Vector2 ClampPosition(Vector2 position)
    {
        if (float.IsNaN(position.x) || float.IsNaN(position.y))
            position = lastMousPos;

        var p = MainCanvas.Instance.TaskPanelRectTransform.rect;

        if (position.y > p.yMax - 130)
            position = new Vector2(position.x, p.yMax - 130);

        if (position.x > p.xMax - 130)
            position = new Vector2(p.xMax - 130, position.y);
        else
        {
            if (position.x < p.xMin + 70)
                position = new Vector2(p.xMin + 70, position.y);
        }

        if (position.y < p.yMin + 130)
            position = new Vector2(position.x, p.yMin + 130);

        if (float.IsNaN(position.x) || float.IsNaN(position.y))
            position = lastMousPos;

        return position;
    }

    private void BreakPot(Rigidbody2D pot)
    {
        // A body without an Image is not a pot from the pots array, so nothing breaks.
        if (!pot.TryGetComponent<Image>(out var potImage))
            return;

        var bodies = pot.GetComponentsInChildren<Rigidbody2D>(true);
        // Finds this pot's slots by matching each stored piece's body against the pot's child
        // bodies, including inactive ones.
        var pieces = potPieces.Where(x => x != null && bodies.Contains(x.attachedRigidbody)).ToArray();
        var potPieceIndices = pieces
            .Select(t => Array.IndexOf(potPieces, t)).ToArray();

        var isHeldPot = pot == heldPot;
        foreach (var index in potPieceIndices)
        {
            EnableOrDisablePiece(index, true);

            potPieces[index].transform.localPosition = pieceLocalPositions[index];

            potPieces[index].attachedRigidbody.AddForce(releaseVelocity, ForceMode2D.Impulse);
            // The impulse's x sign flips after every piece, so consecutive pieces fly to opposite
            // sides. The flip persists in releaseVelocity after the loop.
            releaseVelocity *= new Vector2(-1, 1);

            // If anything lies along the next impulse from the pot's position, that impulse is
            // reversed.
            if (Physics2D.Linecast(pot.position, pot.position + releaseVelocity))
                releaseVelocity *= -1;

            pieceEnableTimes[index] = 3;
        }

        if (isHeldPot)
            ReleasePot();

        var potIndex = Array.IndexOf(pots, potImage);
        // The broken pot goes back to its start position, hidden and without a collider, until the
        // MasterPiece respawn turns it on again.
        pots[potIndex].transform.localPosition = potLocalPositions[potIndex];
        pots[potIndex].enabled = false;
        potColliders[potIndex].enabled = false;
    }

    private IEnumerator ClickEmeraldDelay(float delay)
    {
        // Colliders of visible pots and piece images come back 3 seconds after the emerald is
        // shown, and emeraldFound is cleared so it can be found again.
        yield return new WaitForSeconds(delay);
        foreach (var collider in potColliders)
        {
            // Each collider is matched to its pot by index, so broken pots stay without collision.
            collider.enabled = pots[Array.IndexOf(potColliders, collider)].enabled;
        }

        foreach (var image in pieceImages)
        {
            if (image != null)
                image.enabled = true;
        }


        emerald.SetActive(false);
        emeraldFound = false;
    }

    private GameObject GetFirstPot()
    {
        foreach (var pot in pots)
        {
            // Pots whose GameObject is already active are skipped; null means every pot is active.
            if (pot.gameObject.activeSelf) continue;

            // The pot's parent needs a CanvasGroup; it is made fully transparent here.
            pot.transform.parent.GetComponent<CanvasGroup>().alpha = 0;

            var image = pot.GetComponent<Image>();
            image.type = Image.Type.Filled;
            image.fillMethod = Image.FillMethod.Radial360;
            image.fillAmount = 1;

            return pot.gameObject;
        }

        return null;
    }

    #region IGamepadCursor

    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (!closingPanel && heldPot != null)
            ReleasePot();
    }

    public void OnGamepadUpdate()
    {
        var gamepad = Gamepad.current;
        if (heldPotRect != null)
        {
            // The stick moves the pot at up to 2400 units per second. The resulting displacement
            // divided by the frame time becomes the throw speed. For example, full right stick
            // over 0.016 seconds moves 38.4 units, which is 2400 units per second before clamping.
            var delta = Time.deltaTime * 2400;
            var v = CanvasUtils.ParentLocalVectorToLocalVector(default,
                ClampPosition(heldPot.transform.localPosition + new Vector3(gamepad.rightStick.x.value * delta,
                    gamepad.rightStick.y.value * delta)), default, default, default, default);
            releaseVelocity = (v - (Vector3)lastMousPos) / Time.deltaTime;
            heldPotRect.localPosition = ClampPosition(v);
            lastMousPos = v;
        }
    }

    #endregion
}
