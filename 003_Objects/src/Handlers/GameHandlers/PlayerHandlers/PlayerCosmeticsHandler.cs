using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Where a hat sits on its player (as a share of the sprite) and how it turns.
    /// </summary>
    public class HatOrientation
    {
        public float x = 0.5f;
        public float y = 0.5f;
        public float zRot;
    }

    /// <summary>
    /// A shoe shown for a player: the player it belongs to, the renderer showing it locally, and
    /// whether it is drawn inverted.
    /// </summary>
    public class ShoeDisplay : MonoBehaviour
    {
        public string playerAttached;
        public SpriteRenderer LocalDisplay;
        public bool InvertLocalShoes;
    }

    /// <summary>
    /// A player's cosmetics: its hat (its own, where it sits, what holds it), its shoes, and the
    /// size its ghost is drawn at.
    /// </summary>
    public class PlayerCosmeticsHandler : MonoBehaviour
    {
        /// <summary>The cosmetic's renderers.</summary>
        public class Cosmetic
        {
            public SpriteRenderer hatImage;
        }

        /// <summary>The ids of the cosmetics the player wears.</summary>
        public class CosmeticIds
        {
            public string ShoeID;
        }

        public string playerId;
        public bool hasOwnHat;
        public CosmeticIds PlayerCosmetics = new CosmeticIds();

        /// <summary>Whether an AI wears the cosmetics.</summary>
        public bool IsBot => GetComponent<AIController>() != null;
        public Cosmetic myCosmetic = new Cosmetic();
        public List<HatOrientation> hatOrientations = new List<HatOrientation>();
        public GameObject hatHolder;
        public ShoeDisplay[] MyShoes = new ShoeDisplay[0];

        /// <summary>The size the player's ghost is drawn at.</summary>
        public float GhostSize { get; private set; } = 1f;

        private void Awake()
        {
            if (hatHolder == null)
            {
                hatHolder = new GameObject("HatHolder");
                hatHolder.transform.SetParent(transform, false);
                myCosmetic.hatImage = hatHolder.AddComponent<SpriteRenderer>();
            }
        }

        /// <summary>Sets the ghost's size on every client.</summary>
        public void RpcSetGhostSizes(float size) => GhostSize = size;
    }

    /// <summary>
    /// Tells when its object's transform changes: the old state (a copy) and the new one.
    /// </summary>
    public class ObjectModifier : MonoBehaviour
    {
        public UnityEvent<Transform, Transform> onValueChanged = new UnityEvent<Transform, Transform>();

        private Vector3 lastScale;
        private Vector3 lastPosition;
        private Transform previous;

        private void LateUpdate()
        {
            var target = transform.parent != null ? transform.parent : transform;
            if (target.localScale == lastScale && target.localPosition == lastPosition) return;
            if (previous == null)
            {
                previous = new GameObject(name + " Previous").transform;
                previous.gameObject.SetActive(false);
            }

            previous.localScale = lastScale;
            previous.localPosition = lastPosition;
            lastScale = target.localScale;
            lastPosition = target.localPosition;
            onValueChanged.Invoke(previous, target);
        }
    }
}
