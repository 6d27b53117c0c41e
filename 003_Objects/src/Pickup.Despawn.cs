using System.Collections;
using UnityEngine;

public partial class Pickup
{
    /// <summary>After the delay the pickup goes: hidden, and its collider off.</summary>
    protected IEnumerator Despawn(float delay)
    {
        if (delay > 0f)
            yield return new WaitForSeconds(delay);

        Hide();
        TogglePickupCollider(false);
    }
}
