using Handlers.GameHandlers.TaskHandlers;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The two feedback sounds panels play through their own AudioSource.
/// </summary>
public abstract partial class TaskPanel
{
    // A press the panel took: the panel's AudioSource plays the clip it holds.
    protected void PlayConfirmSound() => audioSource.Play();

    // The panel's sequence came out right: the task progress clip plays over whatever is playing.
    protected void PlayCorrectSound() => audioSource.PlayOneShot(TaskPanelHandler.ProgressClip);
}
