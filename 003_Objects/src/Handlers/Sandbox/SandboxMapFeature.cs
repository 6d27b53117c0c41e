using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.Sandbox
{
    /// <summary>
    /// A map feature as the sandbox sees it: the tasks (and sabotages) it adds to the map while on.
    /// </summary>
    [Serializable]
    public class SandboxMapFeature
    {
        public EMapFeature feature;
        public string[] sandboxActiveTaskIds = new string[0];
    }

    /// <summary>
    /// The sandbox's map features, each with the tasks it adds; a feature not listed adds none.
    /// </summary>
    public class SandboxMapFeaturesCategory : MonoBehaviour
    {
        private static SandboxMapFeaturesCategory instance;

        [SerializeField] private List<SandboxMapFeature> features = new List<SandboxMapFeature>();

        private void Awake() => instance = this;

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public static SandboxMapFeature GetSandboxMapFeature(EMapFeature feature) =>
            (instance != null ? instance.features.Find(f => f.feature == feature) : null) ?? new SandboxMapFeature { feature = feature };
    }
}
