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

        public RectTransform Pivot => pivot;

        /// <summary>
        /// _orbit is optional and defaults to null.
        /// </summary>
        public void Init(PlanetConfiguration _config, float _coeff, Orbit _orbit = null)
        {
            config = _config;
            orbit = _orbit;
            size = _coeff;
            // The planet's kind gives its names and colour; the coefficient its size.
            transform.localScale = Vector3.one * size;
            SetupCardinalTasksPopup(config.GetHumanReadable(), config.GetFormatedName());
            if (visual != null)
                visual.color = config.GetBackgroundColor();
        }

        public void Show()
        {
            (gameObject != null ? gameObject : base.gameObject).SetActive(true);
        }

        /// <summary>Taken off the map: the planet made for the level goes.</summary>
        public void Unload()
        {
            Destroy(base.gameObject);
        }
    }
}
