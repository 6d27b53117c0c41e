using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.UI
{
    /// <summary>
    /// A reference to one artifact that the clients share; while none is set it names the room's
    /// corrupted crow artifact.
    /// </summary>
    public class NetworkArtifactReference
    {
        private readonly Func<Artifact> fallback;
        private Artifact artifact;

        public NetworkArtifactReference(Func<Artifact> fallback) => this.fallback = fallback;

        public Artifact Artifact => artifact != null ? artifact : fallback();

        public void SetArtifactReference(Artifact reference) => artifact = reference;
    }

    /// <summary>
    /// The corruption side of a map room: the artifacts in it, the players inside, the players it
    /// makes glow, and the lock that keeps a crow's room ability from being used twice at once.
    /// </summary>
    public class CorruptionRoomHandler : MonoBehaviour, IAbilityLock
    {
        /// <summary>How long a room's ability stays locked once used.</summary>
        public const float AbilityLockDuration = 15f;

        public static readonly Color GlowColor = Color.red;

        private List<Artifact> artifacts;
        private NetworkArtifactReference crowCorruptedArtifact;
        private readonly List<PlayableEntity> glowingTargets = new List<PlayableEntity>();

        public event Action ReadyAbility;

        public bool IsAbilityLocked { get; private set; }

        public MapRoom Room => GetComponent<MapRoom>();

        public List<PlayableEntity> PlayersInsideRoom => Room != null ? Room.PlayersInRoom.ToList() : new List<PlayableEntity>();

        /// <summary>The corrupted crow artifact the clients share for this room.</summary>
        public NetworkArtifactReference NetworkCrowCorruptedArtifact =>
            crowCorruptedArtifact ??= new NetworkArtifactReference(() => GetAllArtifacts().GetAnyCorruptedCrowArtifact());

        /// <summary>The room's artifacts: those under it at first, then those added or removed.</summary>
        public List<Artifact> GetAllArtifacts()
        {
            artifacts ??= GetComponentsInChildren<Artifact>(true).ToList();
            artifacts.RemoveAll(a => a == null);
            return artifacts;
        }

        public void AddArtifactToRoom(Artifact artifact)
        {
            if (artifact == null || GetAllArtifacts().Contains(artifact)) return;
            artifacts.Add(artifact);
            artifact.transform.SetParent(transform, true);
        }

        public void RemoveArtifactReferenceFromRoom(Artifact artifact, bool destroy)
        {
            GetAllArtifacts().Remove(artifact);
            if (destroy && artifact != null) Destroy(artifact.gameObject);
        }

        /// <summary>Corrupts one crow artifact of the room still to corrupt, at random; null when none is left.</summary>
        public Artifact CorruptAnyCrowArtifact()
        {
            var uncorrupted = GetAllArtifacts().GetUncorruptedCrowArtifacts();
            if (uncorrupted.Count == 0) return null;
            var artifact = uncorrupted[UnityEngine.Random.Range(0, uncorrupted.Count)];
            artifact.LocalActivate(PlayableEntity.Instance);
            return artifact;
        }

        /// <summary>Whether the room is cursed: an artifact in it is corrupted.</summary>
        public bool IsCursed() => GetAllArtifacts().Any(a => a.IsCorrupted);

        /// <summary>Shows the room's corrupted crow artifacts again.</summary>
        public void LoadCrowCorruption()
        {
            foreach (var artifact in GetAllArtifacts().GetCrowArtifacts().Where(a => a.IsCorrupted))
                artifact.Show();
        }

        /// <summary>Points the pointer at the position.</summary>
        public void PointTargetAt(Vector3 position, int priority, PointerHandler pointer, bool visible, bool transferEverywhere = false) =>
            pointer.PointAt(position, priority, visible, transferEverywhere ? null : Room);

        public void SetGlowingTargets(List<PlayableEntity> targets)
        {
            ClearGlowingTargets();
            foreach (var target in targets.Where(t => t != null))
            {
                target.SetOutline(true, GlowColor);
                glowingTargets.Add(target);
            }
        }

        public void ClearGlowingTargets()
        {
            foreach (var target in glowingTargets.Where(t => t != null))
                target.SetOutline(false);
            glowingTargets.Clear();
        }

        public void LockAbility()
        {
            if (IsAbilityLocked) return;
            IsAbilityLocked = true;
            StartCoroutine(UnlockAbility());
        }

        private IEnumerator UnlockAbility()
        {
            yield return new WaitForSeconds(AbilityLockDuration);
            IsAbilityLocked = false;
            var ready = ReadyAbility;
            ReadyAbility = null;
            ready?.Invoke();
        }
    }
}
