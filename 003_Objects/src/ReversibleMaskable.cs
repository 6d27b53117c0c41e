using UnityEngine;

/// <summary>
/// A mask its children can draw inside out of (the inverted mask images find it above them).
/// </summary>
public class ReversibleMaskable : MonoBehaviour
{
    public RectTransform rectTransform => (RectTransform)transform;
}

/// <summary>
/// A reversible rectangular mask.
/// </summary>
public class ReversibleRectMask2D : ReversibleMaskable
{
}
