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

    /// <summary>The ball starts still where it is: not turning, not moving or growing on its own.</summary>
    public void Init()
    {
        isRotating = false;
        isMovingOnItsOwn = false;
        isScaling = false;
        lastCoeff = 1f;
        lastPos = moveRect != null ? (Vector2)moveRect.position : Vector2.zero;
    }

    /// <summary>The ball is taken and shown.</summary>
    public void Enable()
    {
        IsUsed = true;
        (root != null ? root : gameObject).SetActive(true);
        Init();
    }

    /// <summary>
    /// The ball stops moving on its own; one not in a shot goes back to the pool, hidden (a shot's
    /// ball is hidden by its end, once it has bounced off).
    /// </summary>
    public void Disable()
    {
        isRotating = false;
        isMovingOnItsOwn = false;
        isScaling = false;
        if (flight != null)
            return;
        IsUsed = false;
        (root != null ? root : gameObject).SetActive(false);
    }

    /// <summary>From now on the ball spins as it moves.</summary>
    public void Rotate()
    {
        isRotating = true;
    }

    /// <summary>The ball flies off on its own toward the end position, growing on the way when asked.</summary>
    public void GoAway(Vector2 _endPosition, bool _shouldScale)
    {
        Vector2 from = moveRect.position;
        movingDirection = (_endPosition - from).normalized;
        isMovingOnItsOwn = true;
        isScaling = _shouldScale;
    }

    private void Update()
    {
        if (moveRect == null)
            return;

        if (isMovingOnItsOwn)
        {
            moveRect.position += (Vector3)(movingDirection * (moveSpeedOnItsOwn * Time.deltaTime));
            if (isScaling)
            {
                lastCoeff = Mathf.MoveTowards(lastCoeff, scalingOnItsOwn, scalingOnItsOwnSpeed * Time.deltaTime);
                (visualRect != null ? visualRect : moveRect).localScale = Vector3.one * lastCoeff;
            }
        }

        // A spinning ball turns with its move (by its sideways move when asked), small moves aside.
        Vector2 position = moveRect.position;
        Vector2 move = position - lastPos;
        lastPos = position;
        if (isRotating && rotRect != null && move.magnitude >= minMovementToRotateThreshold)
        {
            float amount = rotationAccordingXMove ? -move.x : move.magnitude;
            rotRect.Rotate(0f, 0f, amount * rotationSpeed * Time.deltaTime);
        }
    }

    public bool IsMovingOnItOwn()
    {
        return isMovingOnItsOwn;
    }
}
