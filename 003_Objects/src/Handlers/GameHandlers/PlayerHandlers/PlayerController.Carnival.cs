using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The local player on a ride: the sprites copied onto its seat, where it sits, its hit
    /// boxes, its size before the ride, what it sees with, its cosmetics' renderers, and dying on
    /// the cart.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>A sprite copied onto another (the player's onto its seat).</summary>
        public class SpriteClone
        {
            public SpriteRenderer source;
            public SpriteRenderer target;
        }

        public readonly List<SpriteClone> bindClones = new List<SpriteClone>();
        public int seat = -1;
        public Vector3 originalScale = Vector3.one;
        /// <summary>The lights and eyes the player sees with.</summary>
        public readonly List<Object> visionSources = new List<Object>();
        public SpriteRenderer clothes;
        public SpriteRenderer tie;
        public SpriteRenderer hat;

        /// <summary>The player's own controls (the player itself).</summary>
        public PlayerController controller => this;

        public BindableSprite bindable => GetComponent<BindableSprite>();

        public Collider2D[] playerHitBoxes => GetComponentsInChildren<Collider2D>();

        /// <summary>What the player is doing.</summary>
        public EntityState.Player ImpartState() => entityState.state;

        /// <summary>The player leaves the object it was carried by and stands at the position.</summary>
        public void MoveTo(Vector3 position, GameObject from)
        {
            if (from != null && transform.IsChildOf(from.transform))
                transform.SetParent(null);
            transform.position = position;
        }

        /// <summary>The cart hit the player: it dies.</summary>
        public void DieOnCart()
        {
            SetDead(true);
            entityState.Set(EntityState.Player.SPECTATE);
        }
    }
}
