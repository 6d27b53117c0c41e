/*
 * Backs one sandbox cheat checkbox. It hands its toggle, event trigger and highlight image to
 * other code, sets the toggle from a given value, and saves the sandbox cheats through
 * SandboxController when SwitchToggleChanged is called.
 */
using Handlers;
using Managers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    public partial class SandboxCheckboxUI : MonoBehaviour
    {
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private EventTrigger eventTrigger;
        [SerializeField]
        private Image highlight;

        public void SwitchToggleChanged()
        {
            SandboxController.SaveCheats();
        }

        /// <summary>
        /// Assigning isOn on a Unity Toggle raises its onValueChanged event when the value actually
        /// changes.
        /// </summary>
        public void SyncToggle(bool value)
        {
            toggle.isOn = value;
        }

        public Toggle GetToggle()
        {
            return this.toggle;
        }

        public EventTrigger GetEventTrigger()
        {
            return this.eventTrigger;
        }

        public Image GetHighlight()
        {
            return this.highlight;
        }
    }
}
