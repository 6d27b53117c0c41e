using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Turns a sequence into an array.
    /// </summary>
    public static class FunctionalArrayExtensions
    {
        public static T[] ToFunctionalArray<T>(this IEnumerable<T> source) => source.ToArray();
    }

    /// <summary>
    /// A one-time animation of a body: its name and how many times it loops.
    /// </summary>
    public class BodyAnimationData
    {
        public BodyAnimationData(string name, int loopCount)
        {
            Name = name;
            LoopCount = loopCount;
        }

        public string Name { get; }
        public int LoopCount { get; }
    }

    /// <summary>
    /// The frames of an animation being played: how long a frame lasts and how many there are.
    /// </summary>
    public class FrameData
    {
        public float FrameDuration;
        public int FrameCount;
    }

    /// <summary>
    /// The ring a killer's search radius is drawn with: idling, or breathing out (growing).
    /// </summary>
    public class KillingRadiusAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            Idling,
            Exhale
        }

        public AnimationType Type { get; private set; }

        public void PerformAnimation(AnimationType type) => Type = type;
    }

    /// <summary>
    /// The camera following a player: its size can be forced, or eased for a while.
    /// </summary>
    public class MainCameraMovement : MonoBehaviour
    {
        public float Size { get; private set; } = 5f;

        public void BruteForceChangeSize(float size)
        {
            Size = size;
            var camera = GetComponent<Camera>() ?? Camera.main;
            if (camera != null) camera.orthographicSize = size;
        }

        /// <summary>Eases the camera to the size for the seconds given, then back.</summary>
        public static IEnumerator ExecutiveRoutine(MainCameraMovement movement, float size, float seconds)
        {
            if (movement == null) yield break;
            float previous = movement.Size;
            movement.BruteForceChangeSize(size);
            yield return new WaitForSeconds(seconds);
            if (movement != null) movement.BruteForceChangeSize(previous);
        }
    }

    /// <summary>
    /// A grid area put over a target (the space a kill is played in), under a parent's content.
    /// </summary>
    public class GridArea
    {
        public GameObject Area { get; private set; }

        public static GridArea InstantiateInList(Transform target, float scale, Transform parent)
        {
            var area = new GameObject("GridArea");
            if (parent != null) area.transform.SetParent(parent, false);
            if (target != null) area.transform.position = target.position;
            area.transform.localScale = Vector3.one * scale;
            return new GridArea { Area = area };
        }

        /// <summary>Keeps the area upright while it lives.</summary>
        public IEnumerator FixRotationProblems()
        {
            while (Area != null)
            {
                Area.transform.rotation = Quaternion.identity;
                yield return null;
            }
        }

        public void Dispose()
        {
            if (Area != null) UnityEngine.Object.Destroy(Area);
            Area = null;
        }
    }

    /// <summary>
    /// A killer's search for its target: the valid entities around it, and a search where the
    /// player picks one of several.
    /// </summary>
    public static class KillSearchManager
    {
        private static Action<PlayableEntity> onPick;
        private static Action onCancel;

        public static bool IsSearching { get; private set; }
        public static List<PlayableEntity> Candidates { get; } = new List<PlayableEntity>();

        /// <summary>The entities within the owner's kill reach that the predicate accepts; found tells whether there are any.</summary>
        public static List<PlayableEntity> GetValidEntities(PlayableEntity owner, out bool? found, Func<PlayableEntity, bool> predicate)
        {
            var entities = owner == null
                ? new List<PlayableEntity>()
                : PlayableEntity.PlayableEntities.Values
                    .Where(e => e != null && e != owner && Vector2.Distance(e.transform.position, owner.transform.position) <= owner.KillTargetDistance)
                    .Where(e => predicate == null || predicate(e))
                    .ToList();
            found = entities.Count > 0;
            return entities;
        }

        /// <summary>Starts a search among the owner's valid targets: show is called for each, perform with the one picked.</summary>
        public static void SearchWithFunctionality(PlayableEntity owner, Action<PlayableEntity> perform, Action<PlayableEntity> show, Action cancel, bool includeHidden)
        {
            Candidates.Clear();
            Candidates.AddRange(GetValidEntities(owner, out _, e => includeHidden || !e.IsHidden));
            onPick = perform;
            onCancel = cancel;
            IsSearching = true;
            foreach (var candidate in Candidates) show?.Invoke(candidate);
        }

        /// <summary>The player picked the target of the search.</summary>
        public static void Pick(PlayableEntity target)
        {
            if (!IsSearching || !Candidates.Contains(target)) return;
            var perform = onPick;
            StopSearching();
            perform?.Invoke(target);
        }

        /// <summary>The player gave up the search.</summary>
        public static void Cancel()
        {
            var cancel = onCancel;
            StopSearching();
            cancel?.Invoke();
        }

        public static void StopSearching()
        {
            IsSearching = false;
            onPick = null;
            onCancel = null;
            Candidates.Clear();
        }

        /// <summary>Spins the stars around, one turn a second, while they live.</summary>
        public static IEnumerator CorpseSkipper(Transform[] stars)
        {
            for (float t = 0f; t < 1f; t += Time.deltaTime)
            {
                foreach (var star in stars)
                    if (star != null) star.Rotate(0f, 0f, 360f * Time.deltaTime);
                yield return null;
            }
        }
    }
}
