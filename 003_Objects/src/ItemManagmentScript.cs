using UnityEngine;

/// <summary>The items' holder in a panel: it can be flipped to face the other way.</summary>
public class ItemManagmentScript : MonoBehaviour
{
    public static ItemManagmentScript instance { get; private set; }

    private void Awake() => instance = this;

    private void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    /// <summary>The holder turns to face the other way (its x scale flips).</summary>
    public void FlipHorizontal()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
    }
}
