using System;
using UnityEngine;

namespace ScanForAliens_IO
{
    /// <summary>
    /// A kind of planet: its prefab, its names, how fast it turns, and its background colour.
    /// </summary>
    [Serializable]
    public class PlanetConfiguration
    {
        [SerializeField] private RectTransform prefab;
        [SerializeField] private string humanReadableName;
        [SerializeField] private string formatedName;
        [SerializeField] private float animationSpeed = 1f;
        [SerializeField] private Color backgroundColor = Color.white;

        /// <summary>A new planet of this kind under the parent (kept at its world position when asked).</summary>
        public RectTransform instantiate(Transform _parent, bool _instantiateInWorldSpace = false)
        {
            if (prefab != null)
                return UnityEngine.Object.Instantiate(prefab, _parent, _instantiateInWorldSpace);

            RectTransform _planet = new GameObject(formatedName ?? "Planet", typeof(RectTransform)).GetComponent<RectTransform>();
            _planet.SetParent(_parent, _instantiateInWorldSpace);
            return _planet;
        }

        public float GetAnimationSpeed() => animationSpeed;

        public string GetHumanReadable() => humanReadableName;

        public string GetFormatedName() => formatedName;

        public Color GetBackgroundColor() => backgroundColor;
    }
}
