using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class ThrowPaperIO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    /// <summary>
    /// Fraction of some reference velocity used to derive miniumVelocityToMakeSound; 0.2 means a
    /// fifth of it.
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

    /// <summary>
    /// Not serialized, so it holds whatever width is stored at runtime rather than an Inspector
    /// value.
    /// </summary>
    private float slingShotStrapOriginalWidth;

    [SerializeField]
    private float tableHeight;

    [SerializeField]
    private Vector2 tableRange;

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

    private Vector3 dragItemLocalPosition;

    private DraggableTaskPanel.DraggableItem dragItem;

    /// <summary>
    /// Slingshot cycle Empty, Aiming, Released; defaults to Empty because that is value zero.
    /// </summary>
    private SlingshotState slingshotState;

    /// <summary>
    /// Threshold derived from VELOCITY_PERCENT_TO_PLAY_SOUND rather than set in the Inspector.
    /// </summary>
    private float miniumVelocityToMakeSound;

    /// <summary>
    /// Explicit values keep Empty as the default of an unassigned field.
    /// </summary>
    private enum SlingshotState
    {
        Empty = 0,
        Aiming = 1,
        Released = 2,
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
