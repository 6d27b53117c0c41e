using UnityEngine;

/// <summary>
/// A socket items are dropped in: an item is in it when its centre lies within the socket's rect; the socket
/// shows green or red by whether the right item is in.
/// </summary>
public class RectDropSocket : MonoBehaviour
{
    public RectTransform socket;
    public Sprite greenSprite;
    public Sprite redSprite;

    /// <summary>The socket's rect (its own when none is set).</summary>
    public RectTransform GetSocket() => socket != null ? socket : (RectTransform)transform;

    public bool CheckItemInSocket(RectTransform item)
    {
        if (item == null)
            return false;
        RectTransform area = GetSocket();
        return area.rect.Contains(area.InverseTransformPoint(item.position));
    }
}
