using System;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// A feature of a map (fog, teleporters, day and night...) that the map turns on and off, by its
    /// identifier, on every client.
    /// </summary>
    public partial class MapFeature : MonoBehaviour
    {
        /// <summary>
        /// The title and description a settings panel shows for the feature.
        /// </summary>
        [Serializable]
        public class UIInfo
        {
            public string title;
            public string description;
        }

        [SerializeField]
        protected EMapFeature featureIdentifier;

        public UIInfo uiInfo;

        public EMapFeature GetFeatureIdentifier => featureIdentifier;

        public bool IsEnabled { get; private set; }

        /// <summary>The game manager of the running game.</summary>
        protected GameManager gameManager => GameManager.Instance;

        /// <summary>
        /// Turns the feature on or off, as replicated to this client.
        /// </summary>
        public void SetFeature(bool isEnabled)
        {
            IsEnabled = isEnabled;
            if (isEnabled)
                OnFeatureEnable();
            else
                OnFeatureDisable();
            OnReplication(isEnabled);
        }

        public virtual void OnFeatureEnable()
        {
        }

        public virtual void OnFeatureDisable()
        {
        }

        public virtual void OnReplication(bool isEnabled)
        {
        }

        public virtual void OnMeetingStart()
        {
        }

        public virtual void OnRoundStart()
        {
        }
    }
}
