using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace Assets.Scripts
{
    public static class AnimationHandlers
    {
        public static class MoveOverTime
        {
            /// <summary>
            /// Moves mover onto target's position over duration seconds: onStart runs as it sets
            /// off, onComplete once it stands on the target.
            /// </summary>
            public static IEnumerator Start(GameObject mover, GameObject target, Action onComplete, float duration, Action onStart)
            {
                onStart?.Invoke();
                Vector3 from = mover.transform.position;
                yield return Effects.Lerp(duration, p => mover.transform.position = Vector3.Lerp(from, target.transform.position, p));
                onComplete?.Invoke();
            }
        }
    }

    public static class Effects
    {
        /// <summary>
        /// Calls action each frame with the elapsed share of duration, ending with exactly 1.
        /// </summary>
        public static IEnumerator Lerp(float duration, Action<float> action)
        {
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                action(t / duration);
                yield return null;
            }
            action(1f);
        }
    }

    public static class AssetBundles
    {
        public static class Assets
        {
            /// <summary>
            /// The sprite of that file name among the loaded resources.
            /// </summary>
            public static Sprite GetSprite(string fileName) => Resources.Load<Sprite>(Path.GetFileNameWithoutExtension(fileName));
        }
    }
}
