using UnityEngine;
using UnityEngine.UI;

namespace UI.Notifications
{
    /// <summary>The tribute card's icon and its text: the message and the time left of the time given.</summary>
    public partial class TributeNotification
    {
        [SerializeField] private Image icon;

        private float remaining;
        private float total;

        public Image Icon => icon;

        public void SetDetails(string message, float remainingTime, float totalTime)
        {
            remaining = remainingTime;
            total = totalTime;
            if (label != null) label.text = message + " (" + Mathf.CeilToInt(Mathf.Max(0f, remaining)) + "s)";
        }

        /// <summary>The time left runs down each tick.</summary>
        public override void UpdateContent()
        {
            base.UpdateContent();
            remaining = Mathf.Max(0f, remaining - Time.fixedDeltaTime);
        }
    }
}
