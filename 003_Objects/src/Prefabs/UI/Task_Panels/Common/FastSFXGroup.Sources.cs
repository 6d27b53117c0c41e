using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The group's own audio sources and their starting volume, and its sounds by position.</summary>
public partial class FastSFXGroup
{
    /// <summary>The audio sources the group plays on.</summary>
    public AudioSource[] audioSources = new AudioSource[0];

    /// <summary>The sources' volume before the player's effect volume scales it.</summary>
    public float initialVolume = 1f;

    /// <summary>The group's sounds, in the order they were listed.</summary>
    public FastSFX[] sounds => pairs.Select(pair => new FastSFX(this, pair.Key, pair.Value)).ToArray();
}
