using UnityEngine;

/// <summary>
/// The tutorial's pointer over a panel: shown at its own place or at a position given, and
/// hidden again.
/// </summary>
public abstract class TutorialPointer : MonoBehaviour
{
    [SerializeField] private RectTransform pointer;

    private Vector3 homePosition;

    public bool IsShowing { get; private set; }

    protected virtual void Awake()
    {
        if (pointer != null)
            homePosition = pointer.position;
    }

    public void Show(Vector3? position)
    {
        if (pointer == null) return;
        pointer.position = position ?? homePosition;
        pointer.gameObject.SetActive(true);
        IsShowing = true;
    }

    public void Hide()
    {
        if (pointer != null)
            pointer.gameObject.SetActive(false);
        IsShowing = false;
    }
}
