using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects whose data is synced with the cloud save; a destroyed object leaves the list.
/// </summary>
public static class CloudOnceUtility
{
	private static readonly List<Object> syncList = new List<Object>();

	public static void RemoveFromSyncList(Object obj) => syncList.Remove(obj);
}
