using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ScanForAliens_IO
{
    /// <summary>
    /// A planet as the scanner places it in the galaxy: a UI object with its look, its marker, its
    /// names, and its alien facility revealed when it is found.
    /// </summary>
    public partial class Planet : MonoBehaviour
    {
        /// <summary>The alien facility shown on the planet once it is found.</summary>
        public GameObject facility;

        private string humanReadableName;
        private string formatedName;

        /// <summary>The slant of the planet's look.</summary>
        public Vector2 skew;

        /// <summary>The planet's place in the galaxy: in the space its system is placed in (the galaxy's root).</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                ScanForAliens_IO_PlanetsSystem system = GetComponentInParent<ScanForAliens_IO_PlanetsSystem>(true);
                Transform galaxy = system != null ? system.transform.parent : null;
                return galaxy != null ? (Vector2)galaxy.InverseTransformPoint(transform.position) : GetComponent<RectTransform>().anchoredPosition;
            }
        }

        /// <summary>The planet's picture.</summary>
        public Image renderer => visual;

        public bool IsNull() => this == null;

        /// <summary>Whether a point of the galaxy lies on the planet (within its radius).</summary>
        public bool IsOnThisGoal(Vector2 _position) =>
            Vector2.Distance(_position, anchoredPosition) <= GetComponent<RectTransform>().rect.width * 0.5f;

        /// <summary>A marker shown turning around the planet, made as its child.</summary>
        public RectTransform instantiateRotationMarker()
        {
            RectTransform _marker = new GameObject("RotationMarker", typeof(RectTransform)).GetComponent<RectTransform>();
            _marker.SetParent(transform, false);
            return _marker;
        }

        /// <summary>The planet is the one searched for: its facility shows.</summary>
        public void OnSetToGoal()
        {
            if (facility != null) facility.SetActive(true);
        }

        /// <summary>Brings the planet's picture back to its size over a third of a second.</summary>
        public IEnumerator C_ReleaseGlobe()
        {
            Transform _globe = visual != null ? visual.transform : transform;
            Vector3 _start = _globe.localScale;
            for (float _t = 0f; _t < 0.3f; _t += Time.deltaTime)
            {
                _globe.localScale = Vector3.Lerp(_start, Vector3.one, _t / 0.3f);
                yield return null;
            }
            _globe.localScale = Vector3.one;
        }

        /// <summary>The names the planet's popup shows.</summary>
        public void SetupCardinalTasksPopup(string _humanReadableName, string _formatedName)
        {
            humanReadableName = _humanReadableName;
            formatedName = _formatedName;
            if (!string.IsNullOrEmpty(_formatedName)) name = _formatedName;
        }

        /// <summary>
        /// Sets the planet up: its turn (15 degrees an hour from the start angle), its picture's
        /// animation speed and its background colour.
        /// </summary>
        public void Init(float _startAngle, uint _hour, float _rotationStep, float _orbitStep, float _animationSpeed, Color _backgroundColor)
        {
            Transform _turning = pivot != null ? pivot : transform;
            _turning.localRotation = Quaternion.Euler(0f, 0f, _startAngle + _hour * 15f);
            if (visual != null) visual.color = _backgroundColor;
            if (TryGetComponent(out Animator _animator)) _animator.speed = _animationSpeed;
        }
    }
}
