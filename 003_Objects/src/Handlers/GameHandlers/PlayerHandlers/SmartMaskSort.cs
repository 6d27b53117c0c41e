/*
 * Sprite mask component with an inspector-set base sorting order, offset and run-once flag. Start
 * caches the SpriteRenderer on the same GameObject.
 */
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class SmartMaskSort : MonoBehaviour
    {
        [SerializeField] private int baseSortingOrder;
        [SerializeField] private int offset;
        [SerializeField] private bool runOnce;
        
        private SpriteRenderer mask;
        
        private void Start()
        {
            // GetComponent returns null if this object has no SpriteRenderer.
            mask = GetComponent<SpriteRenderer>();
        }
        
        private void FixedUpdate()
        {
        }
    }
}
