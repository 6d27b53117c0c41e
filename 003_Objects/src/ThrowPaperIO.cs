/*
 * A paper slingshot game: the player pulls a paper back on a strap and lets go, and it flies under
 * 2D physics toward a bin. The field slingshotState decides which method acts. Update handles the
 * press and the pull while the paper is Empty or Aiming, FixedUpdate follows the flight once
 * Released, and ResetItem brings it back to Empty. Awake must run before any reset, since
 * ResetItem restores the position and strap width Awake captured.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class ThrowPaperIO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    /// <summary>
    /// A landing plays a paper sound only if the paper still has this fraction of its launch speed;
    /// a launch at 500 needs 100.
    /// </summary>
    private const float VELOCITY_PERCENT_TO_PLAY_SOUND = 0.2f;

    [Header("Refs")]
    [SerializeField]
    private RectTransform grabItemFrame;

    [SerializeField]
    private RectTransform shootingFrame;

    [SerializeField]
    private Image itemImage;

    [SerializeField]
    private Rigidbody2D itemRigidbody;

    [SerializeField]
    private Image strapImage;

    [SerializeField]
    private Rigidbody2D strapEdgeBody;

    [SerializeField]
    private Image itemTriggerArrow;

    [SerializeField]
    private Transform garbageBin;

    [SerializeField]
    private EdgeCollider2D garbageBinEdge;

    [SerializeField]
    private BoxCollider2D garbageBinTarget;

    [Header("Values")]
    [SerializeField]
    private float releaseVelocityMultiplier;

    [SerializeField]
    private float animationPercent;

    [SerializeField]
    private float animationCutOff;

    [SerializeField]
    private float animationCutOffVelocityMultiplier;

    [SerializeField]
    private float animationCutOffGravityScaleIncrease;

    private float slingShotStrapOriginalWidth;

    /// <summary>
    /// The paper counts as on the table once its local y is at or below this and its x lies between
    /// tableRange.x and tableRange.y.
    /// </summary>
    [SerializeField]
    private float tableHeight;

    [SerializeField]
    private Vector2 tableRange;

    /// <summary>
    /// Outside the table's range, the paper only counts as landed at or below this local y.
    /// </summary>
    [SerializeField]
    private float groundHeight;

    [SerializeField]
    private Vector2 groundRange;

    [Header("Sound")]
    [SerializeField]
    private AudioClip ThrowSfx;

    [SerializeField]
    private AudioClip[] PaperSfx;

    [Header("Achievements")]
    [SerializeField]
    private int achievementId;

    private bool OnTable;

    /// <summary>
    /// The paper's rest position on the strap; every pull is measured from it.
    /// </summary>
    private Vector3 dragItemLocalPosition;

    private DraggableTaskPanel.DraggableItem dragItem;

    /// <summary>
    /// Empty becomes Aiming on a press in the grab frame, Aiming becomes Released on letting go,
    /// and Released becomes Empty on landing or reaching the bin.
    /// </summary>
    private SlingshotState slingshotState;

    private float miniumVelocityToMakeSound;

    private enum SlingshotState
    {
        Empty = 0,
        Aiming = 1,
        Released = 2,
    }

    protected override void Awake()
    {
        base.Awake();
        dragItem = new DraggableTaskPanel.DraggableItem(itemImage.gameObject, false, null);
        // Captured before the first ResetItem so that later resets have the originals to restore.
        dragItemLocalPosition = itemImage.rectTransform.localPosition;
        slingShotStrapOriginalWidth = strapImage.rectTransform.sizeDelta.x;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ResetItem();
    }

    /// <summary>
    /// The paper, pressed in the grab frame, is pulled back on the strap (which stretches after it); let go, the strap
    /// shoots it the other way, faster the further it was pulled.
    /// </summary>
    private void Update()
    {
        if (slingshotState == SlingshotState.Empty && Input.GetMouseButtonDown(0)
            && RectTransformUtility.RectangleContainsScreenPoint(grabItemFrame, Input.mousePosition))
        {
            slingshotState = SlingshotState.Aiming;
            itemTriggerArrow.enabled = false;
            dragItem.StartDragging(itemImage);
        }
        if (slingshotState != SlingshotState.Aiming)
            return;
        dragItem.DragItem();
        Vector2 pull = itemImage.rectTransform.localPosition - dragItemLocalPosition;
        // The strap widens by the length of the pull: a pull of 30 right and 40 down widens it by
        // 50.
        strapImage.rectTransform.sizeDelta = new Vector2(slingShotStrapOriginalWidth + pull.magnitude, strapImage.rectTransform.sizeDelta.y);
        if (Input.GetMouseButton(0))
            return;
        dragItem.StopDragging(false);
        slingshotState = SlingshotState.Released;
        strapImage.rectTransform.sizeDelta = new Vector2(slingShotStrapOriginalWidth, strapImage.rectTransform.sizeDelta.y);
        itemRigidbody.bodyType = RigidbodyType2D.Dynamic;
        // The launch is opposite the pull, so with a multiplier of 10 that pull of (30, -40) flies
        // at (-300, 400).
        itemRigidbody.velocity = -pull * releaseVelocityMultiplier;
        miniumVelocityToMakeSound = itemRigidbody.velocity.magnitude * VELOCITY_PERCENT_TO_PLAY_SOUND;
        audioSource.PlayOneShot(ThrowSfx);
    }

    /// <summary>
    /// The flying paper in the bin's target is thrown away: the task is done. Landed on the table (within its range) or
    /// on the ground, it is missed (a paper sound when it lands fast enough) and comes back to the strap.
    /// </summary>
    private void FixedUpdate()
    {
        if (slingshotState != SlingshotState.Released)
            return;
        // The bin is checked before landing, so a paper that reaches it completes the task instead
        // of being reset.
        if (garbageBinTarget.OverlapPoint(itemImage.rectTransform.position))
        {
            itemRigidbody.bodyType = RigidbodyType2D.Kinematic;
            itemRigidbody.velocity = Vector2.zero;
            slingshotState = SlingshotState.Empty;
            CompleteTask();
            return;
        }
        Vector2 at = itemImage.rectTransform.localPosition;
        // This is recomputed every physics step from the current position.
        OnTable = at.y <= tableHeight && at.x >= tableRange.x && at.x <= tableRange.y;
        // A paper still rising never lands. Falling outside the table's range, it flies on down to
        // the ground height.
        if (itemRigidbody.velocity.y > 0f || !OnTable && at.y > groundHeight)
            return;
        if (itemRigidbody.velocity.magnitude >= miniumVelocityToMakeSound)
            audioSource.PlayOneShot(PaperSfx[Random.Range(0, PaperSfx.Length)]);
        ResetItem();
    }

    /// <summary>The paper back on the strap, at rest, the arrow pointing at it.</summary>
    private void ResetItem()
    {
        // Kinematic keeps gravity from moving the paper while it waits on the strap.
        itemRigidbody.bodyType = RigidbodyType2D.Kinematic;
        itemRigidbody.velocity = Vector2.zero;
        itemImage.rectTransform.localPosition = dragItemLocalPosition;
        strapImage.rectTransform.sizeDelta = new Vector2(slingShotStrapOriginalWidth, strapImage.rectTransform.sizeDelta.y);
        itemTriggerArrow.enabled = true;
        slingshotState = SlingshotState.Empty;
    }

    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
    }

    public void OnGamepadUpdate()
    {
    }
}
