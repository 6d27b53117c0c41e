using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects whose data is synced to cloud saves; a destroyed object leaves the list.
/// </summary>
public static class CloudOnceUtility
{
    private static readonly HashSet<Object> syncList = new HashSet<Object>();

    public static void RemoveFromSyncList(Object obj)
    {
        syncList.Remove(obj);
    }
}
