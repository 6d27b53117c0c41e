using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public partial class GoalKeeper_IO_Bullet : MonoBehaviour
{
    /// <summary>
    /// NonSerialized keeps Unity from saving this flag in the scene or prefab, so every loaded
    /// instance starts with it false.
    /// </summary>
    [System.NonSerialized] public bool IsUsed;
    [SerializeField] private GameObject root;
    [SerializeField] private RectTransform moveRect;
    [SerializeField] private RectTransform rotRect;
    [SerializeField] private RectTransform visualRect;
    /// <summary>
    /// Set in the Inspector; any movement below this value should not count as a reason to rotate.
    /// </summary>
    [SerializeField] private float minMovementToRotateThreshold;
    [SerializeField] private bool rotationAccordingXMove;
    [SerializeField] private float rotationSpeed;
    [SerializeField] private float moveSpeedOnItsOwn;
    [SerializeField] private float scalingOnItsOwn;
    [SerializeField] private float scalingOnItsOwnSpeed;
    private bool isRotating = false;
    private Vector2 movingDirection;
    private bool isMovingOnItsOwn;
    private bool isScaling;
    private Vector2 lastPos = Vector2.zero;

    private float lastCoeff = 1f;

    /// <summary>
    /// These getters return the references themselves, so callers can move, rotate or scale the
    /// rects even though the fields cannot be reassigned.
    /// </summary>
    public RectTransform MoveRect => moveRect;
    public RectTransform RotRect => rotRect;
    public RectTransform VisualRect => visualRect;

    public void Init()
    {
    }

    public void Enable()
    {
    }

    public void Disable()
    {
    }

    public void Rotate()
    {
    }

    public void GoAway(Vector2 _endPosition, bool _shouldScale)
    {
    }

    private void Update()
    {
    }

    public bool IsMovingOnItOwn()
    {
        return false;
    }
}
