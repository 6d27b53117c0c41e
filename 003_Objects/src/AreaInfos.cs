/*
 * Describes an area by its id, minimum player count, task ids and spawn points. The constructor
 * stores the arrays it is given, not copies of them.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AreaInfos
{
    public string areaId;

    public int minPlayerCount;

    public string[] taskIds;

    public Vector3[] spawnPoints;
    
    public AreaInfos(string _areaId, int _minPlayerCount, string[] _taskIds, Vector3[] _spawnPoints)
    {
        areaId = _areaId;
        minPlayerCount = _minPlayerCount;
        taskIds = _taskIds;
        spawnPoints = _spawnPoints;
    }
}
