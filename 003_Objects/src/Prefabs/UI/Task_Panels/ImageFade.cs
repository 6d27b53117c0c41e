/*
 * Lowers the Image's alpha every frame while the component is enabled, by one full unit over
 * duration seconds, and stops at zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>Fades the object's image out over the duration while enabled.</summary>
    [RequireComponent(typeof(Image))]
    public class ImageFade : MonoBehaviour
    {
        [SerializeField] private float duration = 0.5f;

        private Image image;

        private void Update()
        {
            // The Image is fetched on the first Update and cached.
            if (image == null) image = GetComponent<Image>();
            Color color = image.color;
            // Example: with duration 0.5, a 0.02 s frame removes 0.04, and alpha 0.5 reaches 0
            // after 0.25 s. Duration is floored at 0.01 so it is never a divide by zero.
            color.a = Mathf.Max(0f, color.a - Time.deltaTime / Mathf.Max(0.01f, duration));
            image.color = color;
        }
    }
}
