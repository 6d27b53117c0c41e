using System.Collections;
using UnityEngine;

public partial class AlignSatellites_IO
{
	/// <summary>Seconds the aligned dishes stay on screen before the panel completes.</summary>
	private const float SolvedShowTime = 0.5f;

	/// <summary>Both dishes are aligned.</summary>
	private bool solved;

	/// <summary>The aligned dishes show a moment, then the task completes and the panel closes.</summary>
	private IEnumerator Solved()
	{
		yield return new WaitForSeconds(SolvedShowTime);
		CompleteAndClose();
	}
}
