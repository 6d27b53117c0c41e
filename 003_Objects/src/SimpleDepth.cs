using UnityEngine;

/// <summary>
/// Keeps a panel's held item drawn above the rest: each frame the target comes last among its
/// siblings.
/// </summary>
public class SimpleDepth : MonoBehaviour
{
    private Transform target;

    /// <summary>The object kept drawn above its siblings (none stops it).</summary>
    public void SetTargetTransform(Transform targetTransform) => target = targetTransform;

    private void LateUpdate()
    {
        if (target != null && target.parent != null && target.GetSiblingIndex() != target.parent.childCount - 1)
            target.SetAsLastSibling();
    }
}
