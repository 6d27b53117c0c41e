/*
 * Shows an emoji sprite on a child object and removes the whole GameObject on request.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    public class FartPrefab : MonoBehaviour
    {
        private bool destroy;

        public GameObject emojiGameObject;

        
        void Update()
        {
            // SelfDestruct only raises a flag; the destroy happens on the next Update.
            if (destroy)
            {
                Destroy(this.gameObject);
            }
            
        }

        public void SelfDestruct()
        {
            destroy = true;
        }

        public void StartFarting(Sprite sprite, int layer, bool direction)
        {
            var spriteComponent = emojiGameObject.GetComponent<SpriteRenderer>();
            spriteComponent.sprite = sprite;
            spriteComponent.sortingOrder = layer;
            if (direction)
            {
                // Rotate adds to the current rotation, so a second call with true on the same
                // object turns the emoji back.
                emojiGameObject.transform.Rotate(0, 180, 0);
            }
            
            emojiGameObject.SetActive(true);
        }
    }
}
