/*
 * Shows one map feature in the sandbox options as a toggle with a localized title and description.
 * SetFeature fills the texts and records which EMapFeature the row stands for, and GetFeature
 * returns it. SwitchToggleChanged saves the sandbox cheats.
 */
using Velnodex;
using Velnodex.Translation;
using Handlers;
using Managers;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    public partial class SandboxMapFeatureUI : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI title;
        [SerializeField]
        private TextMeshProUGUI description;
        [SerializeField]
        private EventTrigger eventTrigger;
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private Image highlight;
        /// <summary>
        /// Holds the enum's zero value until SetFeature runs.
        /// </summary>
        private EMapFeature feature;

        public void SwitchToggleChanged()
        {
            SandboxController.SaveCheats();
        }

        public void SyncToggle(bool value)
        {
            toggle.isOn = value;
        }

        public void SetFeature(MapFeature.UIInfo _feature, EMapFeature mapFeature)
        {
            this.title.SetText(_feature.title.Loc());
            this.description.SetText(_feature.description.Loc());
            feature = mapFeature;
        }

        public EMapFeature GetFeature()
        {
            return this.feature;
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
