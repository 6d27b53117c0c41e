using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
    /// <summary>The panel's own AudioSource, added when it has none.</summary>
    protected AudioSource cachedAudioSource => audioSource != null ? audioSource : audioSource = gameObject.AddComponent<AudioSource>();

    /// <summary>Closes the panel at once.</summary>
    protected void Deactivate() => Close();
}
