using UnityEngine;
using UnityEngine.EventSystems;

namespace Interactive
{
    /// <summary>
    /// Forwards the gamepad's submit to the selected object.
    /// </summary>
    public partial class SelectableNavigationListener : MonoBehaviour
    {
        public static SelectableNavigationListener instance;

        private void Awake() => instance = this;

        /// <summary>Submits the selected object (as a click would).</summary>
        public void SubmitButton()
        {
            GameObject selected = SelectableSelector.Selected;
            if (selected != null)
                ExecuteEvents.Execute(selected, new BaseEventData(EventSystem.current), ExecuteEvents.submitHandler);
        }
    }
}
