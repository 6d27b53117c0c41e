using System;

namespace Managers.GameManagers
{
    /// <summary>
    /// A map feature as a map lists it when the feature has no scene object of its own (the
    /// carnival's stoves, popcorn and ride speeds): its identifier, whether it starts on, its number
    /// state, what runs when it is turned on, and the scene feature it stands for.
    /// </summary>
    public partial class MapFeature
    {
        /// <summary>
        /// The number state the map lists the feature with (int.MaxValue where the map gives no
        /// number; 0 when it gives none at all).
        /// </summary>
        public int currentFeatureNumberState;

        /// <summary>What runs when the feature is turned on; null for nothing.</summary>
        public Action onFeatureEnabled;

        /// <summary>The scene feature the record stands for; null when it stands for none.</summary>
        public MapFeature targetFeature;

        public MapFeature()
        {
        }

        public MapFeature(EMapFeature feature, bool isEnabled, int numberState)
        {
            featureIdentifier = feature;
            IsEnabled = isEnabled;
            currentFeatureNumberState = numberState;
        }

        public MapFeature(EMapFeature feature, int numberState)
            : this(feature, false, numberState)
        {
        }

        public MapFeature(EMapFeature feature, Action onEnabled, int numberState = 0)
            : this(feature, false, numberState)
        {
            onFeatureEnabled = onEnabled;
        }

        public MapFeature(EMapFeature feature, int numberState, MapFeature target)
            : this(feature, false, numberState)
        {
            targetFeature = target;
        }

        /// <summary>
        /// Takes data sent to this client for the feature (a feature with data of its own reads
        /// it; others keep nothing).
        /// </summary>
        public virtual void OnFeatureData(object data)
        {
        }
    }
}
