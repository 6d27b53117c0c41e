using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>A round safe zone of the map: its radius, area, and the players inside it.</summary>
    public class SafeZoneMesh : MonoBehaviour
    {
        [SerializeField] private float radius = 1f;

        /// <summary>The radius in the world (scaled with the zone).</summary>
        public float GetRadius() => radius * Mathf.Abs(transform.lossyScale.x);

        public float GetArea() => Mathf.PI * GetRadius() * GetRadius();

        /// <summary>The players whose blips are in the zone grown by the extra area.</summary>
        public List<PlayableEntity> GetOverlappedMapBlips(float extraArea)
        {
            float reach = Mathf.Sqrt((GetArea() + Mathf.Max(0f, extraArea)) / Mathf.PI);
            List<PlayableEntity> inside = new List<PlayableEntity>();
            foreach (PlayableEntity entity in PlayableEntity.PlayableEntities.Values)
            {
                if (entity != null && Vector2.Distance(entity.transform.position, transform.position) <= reach)
                    inside.Add(entity);
            }
            return inside;
        }
    }

    /// <summary>The objectives of the match's map: its safe zones.</summary>
    [System.Serializable]
    public class SafeZoneObjectives
    {
        public List<SafeZoneMesh> safeZoneMeshes = new List<SafeZoneMesh>();
    }

    /// <summary>The gameplay's safe zones, the sabotage's place and the Dr Bonk event.</summary>
    public partial class GameplayManager
    {
        public SafeZoneObjectives objectives = new SafeZoneObjectives();

        [SerializeField] private Transform sabotageTransform;

        private bool doctorBonkActive;

        /// <summary>The safe zone in use (its index in the objectives' zones).</summary>
        public int currentSafeZoneIndex;

        /// <summary>Where the sabotage is (the manager's own place while none is set).</summary>
        public Transform GetSabotageTransform() => sabotageTransform != null ? sabotageTransform : transform;

        public void SetSabotageTransform(Transform sabotage) => sabotageTransform = sabotage;

        /// <summary>Whether the Dr Bonk event (which splits the safe zone) is on.</summary>
        public bool IsDoctorBonkActive() => doctorBonkActive;

        public void SetDoctorBonkActive(bool active) => doctorBonkActive = active;

        /// <summary>The safe zone in use (null when the map has none).</summary>
        public SafeZoneMesh GetCurrentSafeZoneMesh() =>
            currentSafeZoneIndex >= 0 && currentSafeZoneIndex < objectives.safeZoneMeshes.Count
                ? objectives.safeZoneMeshes[currentSafeZoneIndex]
                : null;
    }

    /// <summary>The blood moon (its strobe on the map while it rises).</summary>
    public class BloodmoonManager : MonoBehaviour
    {
        public static BloodmoonManager Instance { get; private set; }

        private bool rising;

        private void Awake() => Instance = this;

        public bool IsBloodMoonRising() => rising;

        public void SetBloodMoonRising(bool isRising) => rising = isRising;
    }

    /// <summary>The minigames played during a match: whether one is under way.</summary>
    public class MinigameEventManager
    {
        public static MinigameEventManager Instance { get; } = new MinigameEventManager();

        private int activeMinigames;

        public bool IsMinigameActive() => activeMinigames > 0;

        public void MinigameStarted() => activeMinigames++;

        public void MinigameEnded() => activeMinigames = Mathf.Max(0, activeMinigames - 1);
    }

    /// <summary>The session (room) the game is played in.</summary>
    public abstract class SessionServiceBase
    {
        public abstract bool InSession { get; }

        public abstract string SessionName { get; }
    }

    /// <summary>The session of the Photon room the client is in.</summary>
    public class PhotonSessionService : SessionServiceBase
    {
        public override bool InSession => Photon.Pun.PhotonNetwork.InRoom;

        public override string SessionName => Photon.Pun.PhotonNetwork.CurrentRoom != null ? Photon.Pun.PhotonNetwork.CurrentRoom.Name : null;
    }
}

namespace ServiceResolver
{
    /// <summary>Finds the game's services.</summary>
    public static class ServiceResolver
    {
        private static readonly Managers.SessionServiceBase session = new Managers.PhotonSessionService();

        public static Managers.SessionServiceBase ResolveSessionService() => session;
    }
}
