using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>How a panel's minigame closes, and its timed sounds.</summary>
public abstract partial class TaskPanel
{
    /// <summary>The panel closes without finishing its game.</summary>
    protected void OnClosePanel() => Close();

    /// <summary>The minigame is won: the task completes and the panel closes.</summary>
    protected void CloseMiniGame() => CompleteTask();

    /// <summary>Plays the clip on the panel (on the mixer layer given) and lasts as long as the clip.</summary>
    protected IEnumerator CO_PlaySfxFor(AudioClip clip, MixerLayerTypes layer)
    {
        if (clip == null)
            yield break;

        PlaySFX(clip);
        yield return new WaitForSeconds(clip.length);
    }
}
