using System;
using System.Collections;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
	/// <summary>A coroutine that runs the action once the seconds given have passed.</summary>
	protected IEnumerator CallWithDelay(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action?.Invoke();
	}
}
