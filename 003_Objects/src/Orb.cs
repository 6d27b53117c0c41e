using UnityEngine;
using UnityEngine.UI;

/// <summary>An orb of the orrery's rings: faded while its ring is placed, shown fully again on a new round.</summary>
public class Orb : MonoBehaviour
{
    /// <summary>The orb shows fully again.</summary>
    public void resetAlpha()
    {
        if (TryGetComponent(out Graphic graphic))
        {
            Color color = graphic.color;
            color.a = 1f;
            graphic.color = color;
        }
    }
}
