using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>
    /// A piece of carnival litter (food): lying on the map where it spawned, or picked up and
    /// carried on the head of the entity that took it.
    /// </summary>
    public class FoodTypeHandler : MonoBehaviour
    {
        public E_FoodTypeState state = E_FoodTypeState.OnMap;

        /// <summary>The view id of the entity that picked the litter up; -1 while nobody has.</summary>
        public int ViewPickedUpID = -1;

        /// <summary>Whether the litter count is refreshed once the litter is no longer assigned.</summary>
        public bool refreshCountOnUnassign;

        public Renderer[] renderers = new Renderer[0];

        private Transform spawnParent;

        private void Awake() => spawnParent = transform.parent;

        /// <summary>The litter is carried: it sits on the head of the entity that picked it up.</summary>
        public void OnPickup()
        {
            PlayableEntity carrier = EntityManager.Instance.GetPlayableEntity(ViewPickedUpID);
            var head = carrier != null && carrier.BodyPartHandler != null ? carrier.BodyPartHandler.GetBodyPart(BodyPartType.Head) : null;
            if (head != null)
            {
                transform.SetParent(head.transform, false);
                transform.localPosition = Vector3.zero;
            }
            gameObject.SetActive(true);
        }

        /// <summary>The litter lies on the map again, under the object it spawned under, where it is.</summary>
        public void OnSpawn()
        {
            transform.SetParent(spawnParent, true);
            ViewPickedUpID = -1;
            gameObject.SetActive(true);
        }
    }
}
