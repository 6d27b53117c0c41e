using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public partial class FastSFXGroup
{
    /// <summary>The group's sounds, in order.</summary>
    public FastSFX[] sfxGroup => sounds;

    /// <summary>One of the group's sounds, picked at random.</summary>
    public void PlayRandomSound()
    {
        string[] keys = pairs.Keys.ToArray();
        if (keys.Length > 0)
            PlayFastSFX(keys[Random.Range(0, keys.Length)]);
    }
}
