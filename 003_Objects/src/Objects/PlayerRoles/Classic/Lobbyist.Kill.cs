using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Lobbyist
    {
        /// <summary>The messages the lobbyist's role sends (the first byte of its replication).</summary>
        private enum RPC : byte
        {
            SetKillButtonCount,
            ActivateKillButton
        }

        private const string SOURCE = nameof(Lobbyist);

        /// <summary>The votes the lobbyist has gathered towards its kill.</summary>
        private int _votesReceived;

        /// <summary>Whether only the search's collider works (its ring isn't shown yet).</summary>
        private bool colliderOnly = true;

        /// <summary>The routine that shows the search's targets.</summary>
        private Coroutine ToggleVisualizerCoroutine;

        /// <summary>The number of the kill being played (each kill gets the next).</summary>
        private int KillIndex;

        private GameObject killSearchObject;
        private KillingRadiusAnimation killSearchRing;
        private GameObject[] killStarObjects;

        /// <summary>The kill search's ring, shown once enough votes came in.</summary>
        private GameObject killSearch
        {
            get
            {
                if (killSearchObject != null) return killSearchObject;
                killSearchObject = new GameObject("KillSearch");
                killSearchObject.transform.SetParent(transform, false);
                killSearchObject.SetActive(false);
                killSearchRing = killSearchObject.AddComponent<KillingRadiusAnimation>();
                return killSearchObject;
            }
        }

        private KillingRadiusAnimation killSearchAnimation => killSearch != null ? killSearchRing : null;

        /// <summary>The three stars that light up as the votes come in.</summary>
        private GameObject[] killStars
        {
            get
            {
                if (killStarObjects != null) return killStarObjects;
                killStarObjects = new GameObject[3];
                for (int i = 0; i < killStarObjects.Length; i++)
                {
                    killStarObjects[i] = new GameObject("KillStar" + i);
                    killStarObjects[i].transform.SetParent(transform, false);
                    killStarObjects[i].AddComponent<SpriteRenderer>();
                }

                return killStarObjects;
            }
        }

        /// <summary>Shows the target among the search's targets (it blinks until the search ends).</summary>
        private void ShowVisualizer(PlayableEntity target)
        {
            if (target == null) return;
            if (ToggleVisualizerCoroutine != null) StopCoroutine(ToggleVisualizerCoroutine);
            ToggleVisualizerCoroutine = StartCoroutine(BlinkOutline(target));
        }

        private IEnumerator BlinkOutline(PlayableEntity target)
        {
            while (target != null && KillSearchManager.IsSearching)
            {
                target.SetOutline(!target.Outlined, Color);
                yield return new WaitForSeconds(0.25f);
            }

            if (target != null) target.SetOutline(false);
        }

        /// <summary>The name of the kill's animation on the target.</summary>
        private string GetKillActionName(PlayableEntity target) => target != null && target.IsAware ? "Kill" : "KillUnaware";

        /// <summary>How many times the kill's animation loops (twice on a target that sees it coming).</summary>
        private int GetKillActionLoopCount(PlayableEntity target) => target != null && target.IsAware ? 2 : 1;

        /// <summary>At the middle of the kill's animation (by its frame count), the target falls.</summary>
        private void HandleKillTiming(int frame, PlayableEntity target, FrameData frames)
        {
            if (target == null || target.IsDead || frame < frames.FrameCount / 2) return;
            Owner.Player.CmdCheckMurder(target.Player);
        }

        /// <summary>
        /// The kill's effect, once its time has run (for the kill of that number only): the target is dead,
        /// and the lobbyist goes back to how it was (its speed, its sight of its killer, where it stood when it
        /// wasn't ghost walking, and the colliders of both).
        /// </summary>
        private void HandleKillEffect(PlayableEntity target, int index, bool ghostMode, Vector3 targetPosition, Vector3 ownerPosition, bool ownerCollider, bool targetCollider)
        {
            if (index != KillIndex || target == null || Owner == null) return;
            if (!target.IsDead) Owner.Player.CmdCheckMurder(target.Player);
            if (!Owner.Data.CanSeeOwnerKiller) return;

            Owner.Data.CanSeeOwnerKiller = false;
            Owner.CalmSpeedMultiplier.RemoveModifier(1.27f);
            Owner.KillSpeedMultiplier.RemoveModifier(2.28f);
            if (!ghostMode) Owner.transform.position = ownerPosition;
            if (Owner.Model.Collider != null) Owner.Model.Collider.enabled = ownerCollider;
            if (target.Model.Collider != null) target.Model.Collider.enabled = targetCollider;
        }

        /// <summary>The kill's animation: once it has played, the next kill gets the next number.</summary>
        private IEnumerator KillingAnimation(PlayableEntity target, int index)
        {
            yield return new WaitForSeconds(2.28f);
            if (KillIndex == index) KillIndex++;
        }
    }
}
