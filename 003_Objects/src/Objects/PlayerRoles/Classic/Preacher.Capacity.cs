using System;
using System.Collections;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Preacher
    {
        /// <summary>
        /// Every frame: aims the capacity button at the nearest T in the holder's reach (clickable only
        /// while there is one), and tells update about it (null when none is).
        /// </summary>
        private IEnumerator CoUpdateActionButtonTarget<T>(Func<T, bool> update) where T : PlayableEntity
        {
            while (this != null)
            {
                T target = null;
                if (Owner != null)
                    target = PlayableEntity.PlayableEntities.Values.OfType<T>()
                        .Where(e => e != Owner && e.IsAlive && Vector2.Distance(e.transform.position, Owner.transform.position) <= Owner.KillTargetDistance)
                        .OrderBy(e => Vector2.Distance(e.transform.position, Owner.transform.position))
                        .FirstOrDefault();

                if (capacityButton is UICooldownButton button) button.SetTarget(target);
                update?.Invoke(target);
                yield return null;
            }
        }

        /// <summary>The capacity was used on the player of that actor number: every client replicates it.</summary>
        [PunRPC]
        public void RPC_PerformCapacity(string capacity, int actorNumber) => OnReplication(capacity, actorNumber.ToString());
    }
}
