using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
	/// <summary>How far, in world units, the panel's positional sounds carry.</summary>
	[SerializeField] protected float gameDistance = 50f;

	/// <summary>The panel's own AudioSource its sound effects play on.</summary>
	protected AudioSource SFXSource => audioSource;
}
