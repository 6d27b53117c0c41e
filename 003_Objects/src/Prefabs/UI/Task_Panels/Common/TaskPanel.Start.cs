using System.Collections;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
	/// <summary>The panel's task starts: once the panel has had its first frame it counts as initialized.</summary>
	protected IEnumerator StartTaskFunc()
	{
		yield return null;
		HasInitialized = true;
	}

	/// <summary>The panel's task is under way: it counts as initialized from now on.</summary>
	protected void StartTask() => HasInitialized = true;

	/// <summary>Tells the game the player took the panel's task up: the task is being worked.</summary>
	protected void PostStartTask()
	{
		if (parentTaskPanelHandler != null && parentTaskPanelHandler.parentTask != null)
			parentTaskPanelHandler.parentTask.isInteracting = true;
	}
}
