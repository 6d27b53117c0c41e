using System;
using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>An object of the map the geese use on their own (a closet, a garage), with its animator.</summary>
    public class MapGooseObject : MonoBehaviour
    {
        public bool IsClosetPreset;

        public bool IsGaragePreset;

        public Animator animator => GetComponent<Animator>();
    }

    /// <summary>
    /// The map in play as the map handlers reach it: its root objects, its features, its visual
    /// corruption, and its closets' and garages' visuals.
    /// </summary>
    public partial class MapController
    {
        /// <summary>The controller of the map in play (null without a game manager).</summary>
        public static MapController Instance => GameManager.Instance != null ? GameManager.Instance.MapController : null;

        /// <summary>Whether the closets' and garages' visuals are shown.</summary>
        public bool toggleClosetVisual = true;

        public bool toggleGarageVisual = true;

        /// <summary>The map's objects the geese use on their own.</summary>
        public System.Collections.Generic.List<MapGooseObject> localGeeseObjects =>
            new System.Collections.Generic.List<MapGooseObject>(UnityEngine.Object.FindObjectsOfType<MapGooseObject>());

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
