/*
 * Swaps sorting orders between this object's sprites and a player's sprites as the player enters
 * and leaves its trigger, so the player is drawn in front of or behind it. Renderers on this
 * object that carry a LabelPositionInspector keep their order, and such a component anywhere under
 * the player reverses which side the player ends up on.
 */
using UnityEngine;

public class SortingLayerAdjustment : MonoBehaviour
{
    // Variables
    [SerializeField] private int baseSortingOrderEnter = 0;
    [SerializeField] private int baseSortingOrderExit = 0;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The self check stops an object reacting to its own collider; only colliders tagged
        // Player pass.
        if (gameObject != collision.gameObject && collision.CompareTag("Player") && !collision.CompareTag("Pet"))
        {
            // Get Sprite Renderers
            SpriteRenderer[] collisionSpriteRenderers = collision.GetComponentsInChildren<SpriteRenderer>(true);
            SpriteRenderer[] thisSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

            for (int i = 0; i < thisSpriteRenderers.Length; i++)
            {
                // Renderers with a LabelPositionInspector keep their own sorting order.
                if (thisSpriteRenderers[i].GetComponent<LabelPositionInspector>() == null)
                {
                    thisSpriteRenderers[i].sortingOrder = baseSortingOrderEnter;
                }
            }

            // Base Sorting Order
            for (int i = 0; i < collisionSpriteRenderers.Length; i++)
            {
                // If Pet - Render in Front
                if (collision.GetComponentInChildren<LabelPositionInspector>() != null)
                {
                    // With enter 10 and exit 0, a plain player gets 13 on entry, in front of this
                    // object's 10, and -3 on exit, behind its 0; a player with a
                    // LabelPositionInspector child gets -3 and 3, the reverse.
                    collisionSpriteRenderers[i].sortingOrder = baseSortingOrderExit - 3;
                }
                else
                {
                    collisionSpriteRenderers[i].sortingOrder = baseSortingOrderEnter + 3;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (gameObject != collision.gameObject && collision.CompareTag("Player") && !collision.CompareTag("Pet"))
        {
            // Get Sprite Renderers
            SpriteRenderer[] collisionSpriteRenderers = collision.GetComponentsInChildren<SpriteRenderer>(true);
            SpriteRenderer[] thisSpriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);

            for (int i = 0; i < thisSpriteRenderers.Length; i++)
            {
                if (thisSpriteRenderers[i].GetComponent<LabelPositionInspector>() == null)
                {
                    // On exit this object returns to baseSortingOrderExit, which both player
                    // offsets below are measured from.
                    thisSpriteRenderers[i].sortingOrder = baseSortingOrderExit;
                }
            }

            // Base Sorting Order
            for (int i = 0; i < collisionSpriteRenderers.Length; i++)
            {
                // If Pet - Render in Front
                if (collision.GetComponentInChildren<LabelPositionInspector>() != null)
                {
                    collisionSpriteRenderers[i].sortingOrder = baseSortingOrderExit + 3;
                }
                else
                {
                    collisionSpriteRenderers[i].sortingOrder = baseSortingOrderExit - 3;
                }
            }
        }
    }
}
