using System.Linq;
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Handlers.Sandbox
{
    public partial class SandboxMapFeatureUI
    {
        [SerializeField] private MainUIButtonHandler mainUIButtonHandler;

        /// <summary>The feature's button.</summary>
        public MainUIButtonHandler MainUIButtonHandler => mainUIButtonHandler != null ? mainUIButtonHandler : mainUIButtonHandler = GetComponentInChildren<MainUIButtonHandler>();

        /// <summary>Whether the feature is switched on here.</summary>
        public bool IsOn
        {
            get => toggle.isOn;
            set => toggle.isOn = value;
        }

        /// <summary>Shows the feature: its title and description come from the map's feature of that kind.</summary>
        public void Init(EMapFeature mapFeature)
        {
            MapFeature feature = MapFeatureOf(mapFeature);
            if (feature != null && feature.uiInfo != null)
                SetFeature(feature.uiInfo, mapFeature);
            else
                this.feature = mapFeature;
        }

        /// <summary>
        /// Applies the switch, as a press does: the map's feature turns on or off with it and the
        /// cheats are saved; select also makes the switch the selected object.
        /// </summary>
        public void HandleInputHere(bool select = true)
        {
            MapFeature mapFeature = MapFeatureOf(feature);
            if (mapFeature != null && mapFeature.IsEnabled != IsOn)
                mapFeature.SetFeature(IsOn);
            SwitchToggleChanged();
            if (select && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(toggle.gameObject);
        }

        private static MapFeature MapFeatureOf(EMapFeature mapFeature) =>
            FindObjectsOfType<MapFeature>().FirstOrDefault(f => f.GetFeatureIdentifier == mapFeature);
    }
}
