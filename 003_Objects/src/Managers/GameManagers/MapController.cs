using System;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The map in play as the map handlers reach it: its root objects, its features and its
    /// visual corruption.
    /// </summary>
    public class MapController
    {
        /// <summary>The map's root objects, found by their component.</summary>
        public class Roots
        {
            public T GetRoot<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
        }

        public readonly Roots MapRoot = new Roots();

        public MapFeature[] MapFeatures => GameManager.Instance != null ? GameManager.Instance.MapFeatures : new MapFeature[0];

        /// <summary>Raised when the visual corruption turns on or off (new state, whether to play its sound).</summary>
        public event Action<bool, bool> VisualCorruptionChanged;

        public bool IsVisuallyCorrupted { get; private set; }

        public void SetVisualCorruption(bool corrupted, bool playSound)
        {
            IsVisuallyCorrupted = corrupted;
            VisualCorruptionChanged?.Invoke(corrupted, playSound);
        }
    }
}
