using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common
{
    /// <summary>
    /// The glow that shows a new player where to act on a panel: it pulses, and stays fully lit
    /// while it is fixed.
    /// </summary>
    public class TutorialGlow : MonoBehaviour
    {
        /// <summary>Whether the glow stays fully lit instead of pulsing.</summary>
        public bool isFixed;

        [SerializeField] private Graphic glow;
        [SerializeField] private float pulseSpeed = 2f;

        private void Update()
        {
            if (glow == null) return;
            Color color = glow.color;
            color.a = isFixed ? 1f : 0.5f + 0.5f * Mathf.Sin(Time.time * pulseSpeed);
            glow.color = color;
        }
    }
}
