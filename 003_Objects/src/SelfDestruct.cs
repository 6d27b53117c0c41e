/*
 * Destroys its own GameObject when DestroyMyself is called.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public void DestroyMyself()
    {
        if (gameObject != null)
            Destroy(gameObject);
    }
}
