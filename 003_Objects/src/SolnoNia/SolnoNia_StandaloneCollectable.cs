/*
 * A trigger-driven pickup that reports its collectable type and itself once, when a living player
 * agent enters its 2D trigger.
 */
using System;
using System.Linq;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public partial class SolnoNia_StandaloneCollectable : MonoBehaviour
    {
        #region FIELDS
        [SerializeField] private ECollectableType collectableType = ECollectableType.None;
        private Action<ECollectableType, SolnoNia_StandaloneCollectable> onCollision = default;
        #endregion


        public event Action<ECollectableType, SolnoNia_StandaloneCollectable> OnCollision
        {
            add
            {
                // Skips a handler that is already subscribed, so adding the same delegate twice
                // never doubles the callback.
                if (onCollision != null && onCollision.GetInvocationList().Contains(value))
                    return;

                onCollision += value;
            }
            remove { onCollision -= value; }
        }

        private void OnTriggerEnter2D(Collider2D _collision)
        {
            if (!_collision.IsNull())
            {
                // Colliders without a player agent give no component here, and the next check
                // filters them out.
                var _pelicanPerso = _collision.GetComponent<SolnoNia_AgentPlayer>();

                //Collide pelican
                if (!_pelicanPerso.IsNull() && _pelicanPerso.IsAlive())
                {
                    onCollision?.Invoke(collectableType, this);
                    // Dropping all subscribers after the first hit means later player overlaps
                    // raise nothing.
                    onCollision = null;
                }
            }
        }

        public ECollectableType GetCollectableType() { return collectableType; }
    }
}
