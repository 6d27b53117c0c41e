using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The download progress bar: which bundles are downloading, and a wait for one to end.
/// </summary>
public class ProgressBarHandler : MonoBehaviour
{
	public static ProgressBarHandler Instance => StaticInstanceHandler<ProgressBarHandler>.Instance;

	public readonly HashSet<string> downloading = new HashSet<string>();

	public bool IsWaitingOnDownload(string key) => key != null && this.downloading.Contains(key);

	public IEnumerator C_WaitOnDownload(string key)
	{
		while (this.IsWaitingOnDownload(key))
		{
			yield return null;
		}
	}
}
