using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A room modifier that puts players on local platforms: each player stands on a source's platform.
    /// </summary>
    public interface ILocalsModifier
    {
        /// <summary>The entity whose platform the player stands on; null when none.</summary>
        PlayableEntity GetSource(PlayableEntity player);
    }

    /// <summary>
    /// Finds players and bodies around the local player (or its pointer).
    /// </summary>
    public static class PlayerUtilities
    {
        /// <summary>The bodies on the map.</summary>
        public static IEnumerable<BodyHandler> AllBodies => UnityEngine.Object.FindObjectsOfType<BodyHandler>();

        /// <summary>Where the pointer is on the map (the local player's position without a camera).</summary>
        public static Vector2 PointerWorldPosition
        {
            get
            {
                var camera = Camera.main;
                if (camera != null) return camera.ScreenToWorldPoint(Input.mousePosition);
                return PlayableEntity.Instance != null ? (Vector2)PlayableEntity.Instance.transform.position : Vector2.zero;
            }
        }

        /// <summary>The living entity closest to the pointer that the predicate accepts; null when none.</summary>
        public static PlayableEntity GetClosestEntityToMouse(Func<PlayableEntity, bool> predicate) =>
            Closest(PlayableEntity.PlayableEntities.Values, predicate, PointerWorldPosition);

        /// <summary>The entity of the list closest to the local player that the predicate accepts; null when none.</summary>
        public static PlayableEntity GetClosestEntity(Func<PlayableEntity, bool> predicate, IEnumerable<PlayableEntity> among) =>
            Closest(among, predicate, PlayableEntity.Instance != null ? (Vector2)PlayableEntity.Instance.transform.position : Vector2.zero);

        /// <summary>Whether the entity can be acted on: alive and out of the vents.</summary>
        public static bool UseTarget(PlayableEntity target) => target != null && target.IsAlive && !target.InVent;

        /// <summary>Whether the two stand on the same platform (in the same room).</summary>
        public static bool CheckSamePlatform(PlayableEntity a, PlayableEntity b) =>
            a != null && b != null && a.OnPlatform == b.OnPlatform && a.RoomName == b.RoomName;

        /// <summary>How far the body lies from the local player.</summary>
        public static float GetDistanatobody(BodyHandler body) =>
            body == null || PlayableEntity.Instance == null ? float.PositiveInfinity : Vector2.Distance(body.transform.position, PlayableEntity.Instance.transform.position);

        public static void StopHeartBeatSound()
        {
            if (AudioManager.Exists()) AudioManager.GetAudioSource("HeartBeat").Stop();
        }

        private static PlayableEntity Closest(IEnumerable<PlayableEntity> among, Func<PlayableEntity, bool> predicate, Vector2 from) =>
            among.Where(e => e != null && e.IsAlive && (predicate == null || predicate(e)))
                .OrderBy(e => Vector2.Distance(e.transform.position, from))
                .FirstOrDefault();
    }
}
