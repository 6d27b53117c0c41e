using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
	/// <summary>Silences the panel's intercoms: every sound playing on the panel stops.</summary>
	public void StopIntercoms()
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
			source.Stop();
	}
}
