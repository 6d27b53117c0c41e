using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// The ID scanner: the targets a card is checked against, and the scanner's look while a card
    /// is held with the gamepad (unmasked and brighter).
    /// </summary>
    public class RandomScanner : MonoBehaviour
    {
        private static readonly List<RandomScanner> scanners = new List<RandomScanner>();

        /// <summary>The scanner's targets; each holds a CheckScannerNum under its first child.</summary>
        public GameObject[] raycastTargets;

        [SerializeField] private Mask mask;
        [SerializeField] private Image[] brightenedImages;
        [SerializeField] private float brightness = 1.3f;

        private void OnEnable() => scanners.Add(this);

        private void OnDisable() => scanners.Remove(this);

        public static void Mask() => SetMasked(true);

        public static void Unmask() => SetMasked(false);

        public static void BrighterApply() => SetBrightness(true);

        public static void BrighterRemove() => SetBrightness(false);

        private static void SetMasked(bool masked)
        {
            foreach (RandomScanner scanner in scanners)
                if (scanner.mask != null) scanner.mask.enabled = masked;
        }

        private static void SetBrightness(bool brighter)
        {
            foreach (RandomScanner scanner in scanners)
                foreach (Image image in scanner.brightenedImages)
                {
                    float factor = brighter ? scanner.brightness : 1f;
                    image.color = new Color(factor, factor, factor, image.color.a);
                }
        }
    }
}
