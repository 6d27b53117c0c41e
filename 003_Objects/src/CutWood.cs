/*
 * Runs a chopping task in which the player drags an axe onto a log. Every chop made near the
 * starting stand swaps the log's sprite, and on the third chop the log is hidden, seven physics
 * pieces fly out from where it stood, and the task completes. Awake records where each piece sits
 * so OnEnable can put the log back together. Update detects a new axe-to-log contact and starts a
 * chop, and CutLog advances the log art and scatters the pieces. A delayed call targeted at the
 * panel returns the axe after each chop, and disabling the panel kills it and stops the sound.
 */
using System;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class CutWood : DraggableTaskPanel
{
    [SerializeField] private GameObject axe;
    [SerializeField] private RectTransform axeTrigger, logRect;
    [SerializeField] private Transform beforeStand, afterStand;
    [SerializeField] private Vector2[] axePivots;
    [SerializeField] private Image log;
    [SerializeField] private Sprite[] logSprites;
    [SerializeField] private Rigidbody2D[] pieceBodies;
    [SerializeField] private SfxGroup sfx;

    private DraggableItem axeItem;
    private Vector3[] pieceLocals;
    private Transform[] pieceParents;
    private float axeRot, targetAxeRot;
    private bool wasAxeInWood, axeCutWood;
    private int logSpriteIndex;

    protected override void Awake()
    {
        base.Awake();

        // The first draggable item is used as the axe, and the MoveDrag calls move its object.
        axeItem = draggableItems[0];
        // Each piece's local position and parent are saved by index, so OnEnable can return pieces
        // that CutLog detached and launched.
        pieceLocals = new Vector3[pieceBodies.Length];
        pieceParents = new Transform[pieceBodies.Length];

        for (var i = 0; i < pieceBodies.Length; i++)
        {
            pieceLocals[i] = pieceBodies[i].transform.localPosition;
            pieceParents[i] = pieceBodies[i].transform.parent;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The axe can be taken up at once; each chop blocks it for the chop's pause.
        canDrag = true;
        wasAxeInWood = false;
        axeCutWood = false;
        logSpriteIndex = 0;

        // Array.IndexOf finds each piece's slot, so each body should appear once in the array.
        // Pieces go back under their saved parent with worldPositionStays false, so the saved
        // local position means what it meant when recorded. Physics and colliders stay off until
        // the final chop.
        foreach (var piece in pieceBodies)
        {
            piece.simulated = false;
            piece.transform.SetParent(pieceParents[Array.IndexOf(pieceBodies, piece)], false);
            piece.transform.localPosition = pieceLocals[Array.IndexOf(pieceBodies, piece)];
            piece.transform.localRotation = Quaternion.identity;
            piece.angularVelocity = 0f;
            piece.velocity = Vector2.zero;

            var col = piece.GetComponent<Collider2D>();
            if (col != null)
                col.enabled = false;
        }

        log.sprite = logSprites[0];
        log.gameObject.SetActive(true);
        axeRot = 0f;
        // At rest the axe eases toward a -30 degree tilt, and the lerp in Update drives the actual
        // angle.
        targetAxeRot = -30f;
        MoveDrag(axeItem.Obj, beforeStand.position, true);
    }

    private void OnDisable()
    {
        // DOTween.Kill(this) also cancels a pending axe return scheduled by a chop, because that
        // call is targeted at this panel.
        sfx.FullStop();
        DOTween.Kill(this);
    }

    private void Update()
    {
        if (!TaskActive())
            return;
        // The held axe follows the pointer.
        PanelUpdate();

        // The last argument is 0.1 while the previous frame already found overlap and 0 otherwise,
        // so the result depends on the previous frame's contact.
        axeCutWood = RectAABB2D(axeTrigger, logRect, out var intersection, axeCutWood? 0.1f : 0f);

        // A chop needs a new contact. wasAxeInWood stays set until the axe stops touching the log,
        // so holding the axe in the log yields one chop, not one per frame.
        if (!wasAxeInWood && canDrag && grabbedObject != null && axeCutWood)
        {
            var distX = Mathf.Abs(grabbedObject.transform.position.x - beforeStand.position.x);
            var distY = Mathf.Abs(grabbedObject.transform.position.y - beforeStand.position.y);

            // Contacts farther than 1.5 units from the before stand on either axis don't count.
            // For example, an axe 1.2 to the left and 1.6 above is ignored.
            if (distX <= 1.5f && distY <= 1.5f)
            {
                wasAxeInWood = true;
                axeRot = 0f;
                targetAxeRot = 25.3f;
                CutLog();
                // Dragging stays blocked and the sound plays until the delayed call, half a second
                // later, moves the axe to the after stand and unblocks it.
                canDrag = false;
                sfx.Play();

                // SetUpdate(true) makes the delay ignore Time.timeScale, and SetTarget(this) lets
                // OnDisable kill it.
                var delay = DOVirtual.DelayedCall(0.5f, () =>
                {
                    sfx.FullStop();
                    MoveDrag(axeItem.Obj, afterStand.position, false);
                    canDrag = true;
                }, false).SetTarget(this).SetUpdate(true);
            }
        }
        else if (!axeCutWood)
            wasAxeInWood = false;

        // Each frame the axe covers deltaTime/0.06 of the gap to its target angle. At 60 fps that
        // is about 28 percent, so going from 0 toward 25.3 the first frame reaches about 7.0
        // degrees. A frame of 0.06 s or longer jumps straight to the target.
        axeRot = Mathf.Lerp(axeRot, targetAxeRot, Time.deltaTime / 0.06f);
        axe.transform.rotation = Quaternion.Euler(0f, 0f, axeRot);
    }

    private void CutLog()
    {
        // The index is raised before use, so logSprites needs at least four sprites for three
        // chops; index 0 is the uncut log set in OnEnable.
        logSpriteIndex++;
        log.sprite = logSprites[logSpriteIndex];
        AudioManager.Instance.PlaySFXOneTime(SoundName.CollideChop);
        // Only the third chop breaks the log, and pieceBodies and axePivots need at least seven
        // entries.
        if (logSpriteIndex == 3)
        {
            // Each piece is detached from its parent so it moves freely. It is given its own
            // pivot, placed at the log's position and launched with a set velocity and spin.
            // Pieces 0 and 1, 2 and 3, and 4 and 5 are mirror pairs, and piece 6 drops almost
            // straight down.
            pieceBodies[0].simulated = true;
            pieceBodies[0].transform.SetParent(null);
            (pieceBodies[0].transform as RectTransform).pivot = axePivots[0];
            pieceBodies[0].transform.position = log.rectTransform.position;
            pieceBodies[0].velocity = new Vector2(-10f, 45f);
            pieceBodies[0].angularVelocity = -275f;
            pieceBodies[0].gameObject.SetActive(true);
            pieceBodies[0].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[1].simulated = true;
            pieceBodies[1].transform.SetParent(null);
            (pieceBodies[1].transform as RectTransform).pivot = axePivots[1];
            pieceBodies[1].transform.position = log.rectTransform.position;
            pieceBodies[1].velocity = new Vector2(10f, 45f);
            pieceBodies[1].angularVelocity = 275f;
            pieceBodies[1].gameObject.SetActive(true);
            pieceBodies[1].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[2].simulated = true;
            pieceBodies[2].transform.SetParent(null);
            (pieceBodies[2].transform as RectTransform).pivot = axePivots[2];
            pieceBodies[2].transform.position = log.rectTransform.position;
            pieceBodies[2].velocity = new Vector2(-30f, -5f);
            pieceBodies[2].angularVelocity = -225f;
            pieceBodies[2].gameObject.SetActive(true);
            pieceBodies[2].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[3].simulated = true;
            pieceBodies[3].transform.SetParent(null);
            (pieceBodies[3].transform as RectTransform).pivot = axePivots[3];
            pieceBodies[3].transform.position = log.rectTransform.position;
            pieceBodies[3].velocity = new Vector2(30f, -5f);
            pieceBodies[3].angularVelocity = 225f;
            pieceBodies[3].gameObject.SetActive(true);
            pieceBodies[3].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[4].simulated = true;
            pieceBodies[4].transform.SetParent(null);
            (pieceBodies[4].transform as RectTransform).pivot = axePivots[4];
            pieceBodies[4].transform.position = log.rectTransform.position;
            pieceBodies[4].velocity = new Vector2(7.5f, -25f);
            pieceBodies[4].angularVelocity = 340f;
            pieceBodies[4].gameObject.SetActive(true);
            pieceBodies[4].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[5].simulated = true;
            pieceBodies[5].transform.SetParent(null);
            (pieceBodies[5].transform as RectTransform).pivot = axePivots[5];
            pieceBodies[5].transform.position = log.rectTransform.position;
            pieceBodies[5].velocity = new Vector2(-7.5f, -25f);
            pieceBodies[5].angularVelocity = -340f;
            pieceBodies[5].gameObject.SetActive(true);
            pieceBodies[5].GetComponent<Collider2D>().enabled = true;
            
            pieceBodies[6].simulated = true;
            pieceBodies[6].transform.SetParent(null);
            (pieceBodies[6].transform as RectTransform).pivot = axePivots[6];
            pieceBodies[6].transform.position = log.rectTransform.position;
            pieceBodies[6].velocity = new Vector2(0f, -25f);
            pieceBodies[6].angularVelocity = 0.5f;
            pieceBodies[6].gameObject.SetActive(true);
            pieceBodies[6].GetComponent<Collider2D>().enabled = true;
            
            // The whole log is hidden once the pieces take its place: the wood is cut.
            log.gameObject.SetActive(false);
            CompleteTask();
        }
    }
}
