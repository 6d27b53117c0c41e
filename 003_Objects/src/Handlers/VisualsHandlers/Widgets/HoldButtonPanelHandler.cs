using UnityEngine;
using UnityEngine.EventSystems;

namespace Handlers.VisualsHandlers.Widgets
{
    /// <summary>What a hold button does once held.</summary>
    public enum HoldButtonTypes
    {
        None,
        Vote
    }

    /// <summary>A button that acts once held: its kind, and how long it has been held.</summary>
    public class HoldButtonPanelHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public HoldButtonTypes buttonType;

        /// <summary>How long the button has been held (reset when it is let go).</summary>
        public float secondsHeld;

        private bool held;

        public void OnPointerDown(PointerEventData eventData) => held = true;

        public void OnPointerUp(PointerEventData eventData)
        {
            held = false;
            secondsHeld = 0f;
        }

        private void Update()
        {
            if (held)
                secondsHeld += Time.deltaTime;
        }
    }
}
