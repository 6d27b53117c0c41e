using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sounds of the results screen's graph: the sources connected to it, playing while it draws.
/// </summary>
public static class ResultGraphSoundsManager
{
	public static readonly List<AudioSource> connections = new List<AudioSource>();

	/// <summary>Stops the connected sources and lets them go.</summary>
	public static void ClearConnections()
	{
		foreach (AudioSource source in connections)
		{
			if (source != null)
			{
				source.Stop();
			}
		}
		connections.Clear();
	}
}
