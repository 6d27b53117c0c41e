using UnityEngine;

/// <summary>
/// Moves a panel about; ResetTransform puts it back where, how turned and how big it was at the start.
/// </summary>
public class PanelMove : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;
    private Vector3 startScale;

    private void Awake()
    {
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        startScale = transform.localScale;
    }

    public void ResetTransform()
    {
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        transform.localScale = startScale;
    }
}
