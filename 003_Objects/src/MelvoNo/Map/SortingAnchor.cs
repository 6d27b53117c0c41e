/*
 * Gives a sprite sorting order from a layer band and the world height of an anchor point.
 */
using System;
using UnityEngine;

namespace MelvoNo.Map
{
    [Serializable]
    public class SortingAnchor : MonoBehaviour
    {
        private const int CST_sortingOffset = 1000;
        private const float CST_sortingScale = 10f;

        [SerializeField][SpriteLayer] private int sortingLayer = 0;
        [SerializeField] private Vector2 localAnchor = new Vector2(0.5f, 0f);

        [NonSerialized][Tooltip("Renderer to adapt in Editor when we move the transform")] public SpriteRenderer[] anchoredRenderers = null;

        public int GetSortingOrder()
        {
            Vector3 anchor = transform.TransformPoint(localAnchor);
            // Each layer spans 1000 orders and lower anchors get higher orders: layer 2 with the
            // anchor at y 3.46 gives 2000 - 35 = 1965.
            return (CST_sortingOffset * sortingLayer) - Mathf.RoundToInt(anchor.y * CST_sortingScale);
        }
    }
}
