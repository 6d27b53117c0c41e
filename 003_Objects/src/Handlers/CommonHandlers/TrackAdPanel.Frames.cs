using System.Collections;
using UnityEngine;

namespace Handlers.CommonHandlers
{
    public partial class TrackAdPanel
    {
        private static TrackAdPanel instance;

        /// <summary>The panel of the scene (null when there is none).</summary>
        public static TrackAdPanel Instance => instance != null ? instance : instance = FindObjectOfType<TrackAdPanel>(true);

        /// <summary>
        /// Hides the panel after some frames, so the layout and the panels switched this frame
        /// settle first.
        /// </summary>
        public void DisableAfterFrames(int frames = 2)
        {
            if (!isActiveAndEnabled)
            {
                gameObject.SetActive(false);
                return;
            }
            StartCoroutine(DisableAfter(frames));
        }

        private IEnumerator DisableAfter(int frames)
        {
            for (int i = 0; i < frames; i++)
                yield return null;
            gameObject.SetActive(false);
        }
    }
}
