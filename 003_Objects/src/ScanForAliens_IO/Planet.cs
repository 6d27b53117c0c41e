using System;
using UnityEngine;
using UnityEngine.UI;

namespace ScanForAliens_IO
{
    /// <summary>
    /// Plain serializable class, so its fields are edited inline on whichever component holds it
    /// rather than as a separate component.
    /// </summary>
    [Serializable]
    public partial class Planet
    {
        [SerializeField] private GameObject gameObject;
        [SerializeField] private RectTransform pivot;
        [SerializeField] private Image visual;

        private PlanetConfiguration config;
        private float size;
        private Orbit orbit;

        public RectTransform Pivot => null;

        /// <summary>
        /// _orbit is optional and defaults to null.
        /// </summary>
        public void Init(PlanetConfiguration _config, float _coeff, Orbit _orbit = null)
        {
        }

        public void Show()
        {
        }

        public void Unload()
        {
        }
    }
}
