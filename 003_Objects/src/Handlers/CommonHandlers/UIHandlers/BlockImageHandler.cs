using UnityEngine;
using UnityEngine.UI;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>
    /// Fades a black overlay from clear towards 80% alpha.
    /// </summary>
    public class BlockImageHandler : MonoBehaviour
    {
        public Image image;
        
        bool fadeIn = false;
        bool fadeOut = false;

        /// <summary>
        /// The 16 factor means full opacity comes after 5 / 16 ≈ 0.31 s; Lerp clamps later
        /// progress.
        /// </summary>
        float duration = 5;
        float progress = 0;

        public void Enable()
        {
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }

        void Update()
        {
            // fadeIn only resets progress and starts the fade; the fade branch keeps it cleared, so
            // progress keeps growing on later frames.
            if (fadeIn)
            {
                progress = 0;
                fadeIn = false;
                fadeOut = true;
            }
            if (fadeOut)
            {
                fadeIn = false;
                image.color = new Color(0, 0, 0, Mathf.Lerp(0, 0.8f, progress / duration * 16));
                progress += Time.deltaTime;
            }
        }
    }
}
