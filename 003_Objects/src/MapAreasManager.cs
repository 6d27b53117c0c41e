/*
 * Decides which map areas and which task devices are live in a session, and supplies player spawn
 * points for them. GenerateAreasInfos builds a shuffled area list from the inspector-configured
 * mapAreas plus remote multiplayer areas. Init stores a chosen area list in activeAreas, which
 * IsTaskActive, SetupWallBlockers, ComputeSpawnPoints and GetLocationFromPosition read.
 * SetupWallBlockers switches task devices off and on again by matching their SessionGUID against
 * task ids. ComputeSpawnPoints fills activeSpawnPoints, which the static getters reach through the
 * singleton Instance, falling back to caller-supplied default transforms when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Objects;

public class MapAreasManager : Singleton<MapAreasManager>
{
    /// <summary>
    /// When false, UseAreas reports false, GetTaskList returns null and ComputeSpawnPoints leaves
    /// the spawn list empty, so the spawn getters fall back to their defaults.
    /// </summary>
    [SeparatorAttribute("Refs", true)]
    [SerializeField] private bool isActiveFeature = false;
    /// <summary>
    /// Order matters here, because IsTaskActive, SetupWallBlockers and GetLocationFromPosition pair
    /// each mapAreas entry with an activeAreas element by position. A length of exactly 1 switches
    /// several methods to searching all active areas instead.
    /// </summary>
    [SerializeField] private RuntimeAreaInfos[] mapAreas;
    [SerializeField] private GameObject blockersParent;
    
    private bool isInit = false;
    /// <summary>
    /// Null until Init runs. IsTaskActive treats null as every task being active, while
    /// SetupWallBlockers and the multi-area paths of ComputeSpawnPoints and GetLocationFromPosition
    /// enumerate it and so need Init first.
    /// </summary>
    private IEnumerable<AreaInfos> activeAreas;
    /// <summary>
    /// Null until ComputeSpawnPoints runs; only the overload taking randomStartCheck checks it for
    /// null, and the other getters read Count directly.
    /// </summary>
    private List<Vector3> activeSpawnPoints;
        
    /// <summary>
    /// Keeps the enumerable reference as given, without copying it, and readers re-enumerate it on
    /// each Count and ElementAt call.
    /// </summary>
    public void Init(IEnumerable<AreaInfos> areas)
    {
        activeAreas = areas;
        isInit = true;
    }

    public bool IsInit() => isInit;

    public bool UseAreas()
    {
        return isActiveFeature;
    }
        
    /// <summary>
    /// Returns one AreaInfos per mapAreas entry. Each entry starts with its configured id, minimum
    /// player count and tasks. Remote multiplayer areas are then written into entries with no tasks
    /// and moved to the last slot. Finally, when more than one area is configured, ids and minimum
    /// player counts are permuted across the entries while each task list stays in its slot.
    /// </summary>
    public List<AreaInfos> GenerateAreasInfos()
    {
        var ret = new List<AreaInfos>();
            
        // Every configured task id is mapped to false; the task loop below adds an id only while
        // its flag here is false.
        var tasksInAreas = new Dictionary<string, bool>();
        for (var i = 0; i < mapAreas.Length; i++)
        {
            foreach (var taskId in mapAreas[i].taskIds)
            {
                tasksInAreas[taskId] = false;
            }
        }
            
        // Filters on GameSettings.CAMPAIGN, whereas GetTaskList and SetupWallBlockers filter on
        // PrototypeGCFDownloader.RemoteCampaignInfo.campaignId.
        var multiplayerActiveAreaInfos = PrototypeGCFDownloader.RemoteMultiplayerAreaInfos.Where(
            aai => GameSettings.CAMPAIGN == aai.campaignId).ToList();
            
        // in case we don't have the areas configuration in the AB, shuffle the runtime configuration
        var totalAreaCount = mapAreas.Length;
        // With a single configured area, the index pool is sized by the number of matching
        // multiplayer areas instead of by mapAreas.
        if (mapAreas.Length == 1)
        {
            totalAreaCount = multiplayerActiveAreaInfos.Count;
        }
        // extract random area indexes
        var areaIndicesPool = new int[totalAreaCount];
        for (var i = 0; i < totalAreaCount; i++)
        {
            areaIndicesPool[i] = i;
        }
        
        // Fisher–Yates shuffle: Random.Range with int bounds excludes the maximum, so slot i swaps
        // with a random slot from i to totalAreaCount - 1. For example, starting from [0,1,2], i=0
        // may pick 2, giving [2,1,0], and then i=1 picks 1 or 2.
        for (var i = 0; i < totalAreaCount; i++)
        {
            var randomIndex = UnityEngine.Random.Range(i, totalAreaCount);
            (areaIndicesPool[i], areaIndicesPool[randomIndex]) = (areaIndicesPool[randomIndex], areaIndicesPool[i]);
        }

        // areaIndex records the original slot, and the reshuffle below uses it to look up each
        // entry's permuted source.
        for (int i = 0; i < mapAreas.Length; i++)
        {
            var aa = new AreaInfos();
            aa.minPlayerCount = mapAreas[i].minPlayerCount;
            aa.areaId = mapAreas[i].areaId;
            aa.areaIndex = i;
            aa.tasksInfos = new List<AreaTaskInfos>();

            foreach (var taskId in mapAreas[i].taskIds)
            {
                if (tasksInAreas.ContainsKey(taskId) && !tasksInAreas[taskId])
                {
                    var ta = new AreaTaskInfos();
                    ta.taskId = taskId;
                    ta.areaId = mapAreas[i].areaId;
                    ta.microStops = new List<MicroStopInfos>();
                    aa.tasksInfos.Add(ta);
                }
            }
            
            ret.Add(aa);
        }
        
        // Each matching multiplayer area claims the first entry whose task list is empty. First
        // throws InvalidOperationException when every entry already has tasks.
        foreach (var multiplayerAreaInfo in multiplayerActiveAreaInfos)
        {
            AreaInfos emptyArea = ret.First(aa => aa.tasksInfos.Count == 0);
            int index = ret.IndexOf(emptyArea);
            
            emptyArea.areaId = multiplayerAreaInfo.areaId;
            emptyArea.minPlayerCount = int.MaxValue;
            
            foreach (var taskInfo in multiplayerAreaInfo.tasksInfos)
            {
                var ta = new AreaTaskInfos();
                ta.taskId = taskInfo.taskId;
                ta.areaId = multiplayerAreaInfo.areaId;
                ta.microStops = new List<MicroStopInfos>();
                emptyArea.tasksInfos.Add(ta);
            }

            // Moves the claimed entry to the last slot unless that slot already holds the same id;
            // both swapped entries keep their original areaIndex.
            int latestIndex = mapAreas.Length - 1;
            if (emptyArea.areaId != ret[latestIndex].areaId)
            {
                (ret[index], ret[latestIndex]) = (ret[latestIndex], ret[index]);
            }
        }

        // shuffle areas if using the old configuration
        if (mapAreas.Length != 1)
        {
            // cache values
            var areaIds = new List<string>();
            var areaPlayers = new List<int>();
            // Snapshots ids and counts in current list order before any are overwritten, since
            // each entry reads another entry's values.
            foreach (var area in ret)
            {
                areaIds.Add(area.areaId);
                areaPlayers.Add(area.minPlayerCount);
            }
            
            // set new values based extracted area pool randomness among area indexes
            for (var i = 0; i < ret.Count; i++)
            {
                // Only the id and minimum player count move, while the task list stays in place.
                // Example with entries A, B, C and pool [2,0,1]: entry 0 takes C, entry 1 takes A
                // and entry 2 takes B.
                ret[i].areaId = areaIds[areaIndicesPool[ret[i].areaIndex]];
                ret[i].minPlayerCount = areaPlayers[areaIndicesPool[ret[i].areaIndex]];

                // After the permutation, areaIndex is renumbered to match the list position.
                ret[i].areaIndex = i;
            }
        }

        return ret;
    }

    /// <summary>
    /// Returns the distinct task ids across the session's gameplay areas and the current remote
    /// campaign's multiplayer areas, or null when the feature is off.
    /// </summary>
    public string[] GetTaskList()
    {
        if (!isActiveFeature)
            return null;
            
        var multiplayerAreas = new List<AreaInfos>();
        foreach (var remoteMultiplayerAreaInfo in PrototypeGCFDownloader.RemoteMultiplayerAreaInfos
                     .Where(mai => mai.campaignId == PrototypeGCFDownloader.RemoteCampaignInfo.campaignId))
        {
            var multiplayerArea = new AreaInfos();
            multiplayerArea.minPlayerCount = int.MaxValue;
            multiplayerArea.areaId = remoteMultiplayerAreaInfo.areaId;
            multiplayerArea.tasksInfos = new List<AreaTaskInfos>();
            foreach (var remoteMultiplayerAreaInfoTasksInfo in remoteMultiplayerAreaInfo.tasksInfos)
            {
                var areaTask = new AreaTaskInfos();
                areaTask.taskId = remoteMultiplayerAreaInfoTasksInfo.taskId;
                areaTask.areaId = remoteMultiplayerAreaInfo.areaId;
                areaTask.microStops = new List<MicroStopInfos>();
                multiplayerArea.tasksInfos.Add(areaTask);
            }

            multiplayerAreas.Add(multiplayerArea);
        }

        // An id that appears in several areas is returned once.
        return algoSymbiosisSDK.SessionState.sm.GameplayAreas.Select(aa => aa.tasksInfos).Concat(multiplayerAreas.Select(aa => aa.tasksInfos)).SelectMany(ati => ati).Select(ati => ati.taskId).Distinct().ToArray();
    }

    /// <summary>
    /// Example in multi-area mode: with mapAreas [A,B] and activeAreas [A,C], only A's tasks are
    /// searched, because slot 1 pairs B with C and the ids differ.
    /// </summary>
    public bool IsTaskActive(string taskId)
    {
        // Before Init, every task counts as active.
        if (activeAreas == null)
            return true;
        
        // in case we don't have the areas configuration in the AB, shuffle the runtime configuration
        // we need to search in all areas
        if (mapAreas.Length == 1)
        {
            foreach (var aa in activeAreas)
            {
                foreach (var ati in aa.tasksInfos)
                {
                    if (ati.taskId == taskId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        // Pairs mapAreas[i] with activeAreas element i, so activeAreas needs at least
        // mapAreas.Length elements, or ElementAt throws ArgumentOutOfRangeException.
        for (int i = 0; i < mapAreas.Length; i++)
        {
            if (mapAreas[i].areaId == activeAreas.ElementAt(i).areaId)
            {
                foreach (var taskInfos in activeAreas.ElementAt(i).tasksInfos)
                {
                    if (taskInfos.taskId == taskId)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Turns the blockers root on, then deactivates every scene task device whose SessionGUID
    /// appears in any configured area. It then reactivates the devices matching tasks of the
    /// session's gameplay areas or the current campaign's multiplayer areas, and disables the wall
    /// blockers of active areas. The passes must stay in this order, since reversing them would
    /// switch the active tasks back off.
    /// </summary>
    private void SetupWallBlockers()
    {
        blockersParent.SetActive(true);
        
        // FindObjectsInactive.Include lets devices that are already inactive be found and switched
        // back on.
        var archivingDevices = FindObjectsByType<ArchivingDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var divingDevices = FindObjectsByType<DivingDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var eterometerDevices = FindObjectsByType<EterometerDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var morphogenDevices = FindObjectsByType<MorphogenDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var oxygenConsumptionDevices = FindObjectsByType<OxygenConsumptionDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var plantStructuringDevices = FindObjectsByType<PlantStructuringDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        
        // disable all task GOs in all areas
        
        var allTaskIds = new List<string>();
        // Gathers the task ids of all configured areas, keeping duplicates, as the set of devices
        // to switch off.
        foreach (var mapArea in mapAreas)
        {
            allTaskIds.AddRange(mapArea.taskIds);
        }

        // Devices whose id belongs to no configured area keep their current active state.
        foreach (ArchivingDevice device in archivingDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        foreach (DivingDevice device in divingDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        foreach (EterometerDevice device in eterometerDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        foreach (MorphogenDevice device in morphogenDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        foreach (OxygenConsumptionDevice device in oxygenConsumptionDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        foreach (PlantStructuringDevice device in plantStructuringDevices)
        {
            if (allTaskIds.Contains(device.SessionGUID))
            {
                device.gameObject.SetActive(false);
            }
        }
        
        // activate the tasks GOs just in the active areas

        var multiplayerAreas = new List<AreaInfos>();
        foreach (var remoteMultiplayerAreaInfo in PrototypeGCFDownloader.RemoteMultiplayerAreaInfos
                     .Where(mai => mai.campaignId == PrototypeGCFDownloader.RemoteCampaignInfo.campaignId))
        {
            var multiplayerArea = new AreaInfos();
            multiplayerArea.minPlayerCount = int.MaxValue;
            multiplayerArea.areaId = remoteMultiplayerAreaInfo.areaId;
            multiplayerArea.tasksInfos = new List<AreaTaskInfos>();
            foreach (var remoteMultiplayerAreaInfoTasksInfo in remoteMultiplayerAreaInfo.tasksInfos)
            {
                var areaTask = new AreaTaskInfos();
                areaTask.taskId = remoteMultiplayerAreaInfoTasksInfo.taskId;
                areaTask.areaId = remoteMultiplayerAreaInfo.areaId;
                areaTask.microStops = new List<MicroStopInfos>();
                multiplayerArea.tasksInfos.Add(areaTask);
            }

            multiplayerAreas.Add(multiplayerArea);
        }

        // The campaign id compared here decides whether multiplayer areas are visited before or
        // after the session's gameplay areas.
        var areas = PrototypeGCFDownloader.RemoteCampaignInfo.campaignId == "algae_soir" ? multiplayerAreas.Concat(algoSymbiosisSDK.SessionState.sm.GameplayAreas) : algoSymbiosisSDK.SessionState.sm.GameplayAreas.Concat(multiplayerAreas);
        foreach (var gameplayArea in areas)
        {
            foreach (var taskInfo in gameplayArea.tasksInfos)
            {
                foreach (ArchivingDevice buttonsHoldDevice in archivingDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
                foreach (DivingDevice buttonsHoldDevice in divingDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
                foreach (EterometerDevice buttonsHoldDevice in eterometerDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
                foreach (MorphogenDevice buttonsHoldDevice in morphogenDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
                foreach (OxygenConsumptionDevice buttonsHoldDevice in oxygenConsumptionDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
                foreach (PlantStructuringDevice buttonsHoldDevice in plantStructuringDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId)
                    {
                        buttonsHoldDevice.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Walks mapAreas with a separate cursor into activeAreas that advances only on a match, so
        // active areas must appear in the same relative order as mapAreas. Example: with mapAreas
        // [A,B,C] and activeAreas [A,C], A matches (cursor 1), B is compared with C and stays
        // blocked, and C matches.
        int areaIndex = 0;
        for (int i = 0; i < mapAreas.Length; i++)
        {
            if (mapAreas[i].areaId == activeAreas.ElementAt(areaIndex).areaId)
            {
                mapAreas[i].EnableWallBlockers(false);
                areaIndex++;
            }
        }
    }

    /// <summary>
    /// Clearing the list first means a disabled feature leaves it empty, which sends every getter
    /// to its default transforms.
    /// </summary>
    private void ComputeSpawnPoints()
    {
        // build irl spawn points
        activeSpawnPoints = new List<Vector3>();
        if (!isActiveFeature)
        {
            return;
        }

        // in case we don't have the areas configuration in the AB, shuffle the runtime configuration
        // in this case the random spawn should be on on the active area
        if (mapAreas.Length == 1)
        {
            // With a single configured area, its own spawn points are used regardless of
            // activeAreas.
            foreach (var point in mapAreas[0].playerSpawnPoints)
            {
                activeSpawnPoints.Add(point.position);
            }
            return;
        }
        // Points are appended in activeAreas order, each active area contributing the spawn points
        // of every mapAreas entry that shares its id.
        for (int i = 0; i < activeAreas.Count(); i++)
        {
            string activeAreaId = activeAreas.ElementAt(i).areaId;
            foreach (var runtimeAreaInfo in mapAreas)
            {
                if (runtimeAreaInfo.areaId == activeAreaId)
                {
                    foreach (var spawnPoint in runtimeAreaInfo.playerSpawnPoints)
                    {
                        activeSpawnPoints.Add(spawnPoint.position);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the live activeSpawnPoints list itself, so a caller that modifies it changes what
    /// later calls see. With an empty list it returns the default positions, or null when no
    /// defaults are given.
    /// </summary>
    public static IEnumerable<Vector3> GetSpawnPointsOrDefault(Transform[] _default = null)
    {
        var activePoints = Instance.activeSpawnPoints;

        if (activePoints.Count == 0)
        {
            return _default != null ? _default.Select(sp => sp.position) : null;
        }

        var defaultPoints = _default != null ? _default.Select(sp => sp.position) : null;
        // The comparison is position by position and order-sensitive, so the loop below runs only
        // when the active points equal the defaults exactly.
        if (defaultPoints != null && activePoints.SequenceEqual(defaultPoints))
        {
            foreach (var point in activePoints.ToArray()) // loop over copy to avoid potential exceptions
            {
                activePoints.Remove(point);
                activePoints.Add(point);
            }
        }

        return activePoints;
    }

    /// <summary>
    /// Picks a point by index, wrapping with modulo, so index 5 with 4 points yields point 1. A
    /// negative index keeps its sign under % and lands out of range. When there are no active
    /// points, _default must be non-null and non-empty.
    /// </summary>
    public static Vector3 GetSpawnPointOrDefault(int _index, in Transform[] _default = null,
        bool randomStartCheck = true)
    {
        var activePoints = Instance.activeSpawnPoints;

        if ((activePoints == null || activePoints.Count == 0))
        {
            return _default[_index % _default.Length].position;
        }

        var defaultPoints = _default != null ? _default.Select(sp => sp.position) : null;
        if (defaultPoints != null && activePoints.SequenceEqual(defaultPoints))
        {
            foreach (var point in activePoints.ToArray()) // loop over copy to avoid potential exceptions
            {
                activePoints.Remove(point);
                activePoints.Add(point);
            }
        }

        return activePoints[_index % activePoints.Count];
    }

    /// <summary>
    /// Uses the same selection as the overload above and also labels the chosen position through
    /// GetLocationFromPosition, but reads Count without a null check.
    /// </summary>
    public static Vector3 GetSpawnPointOrDefault(int _index, out string _locationName, in Transform[] _default = null)
    {
        _locationName = null;
        var activePoints = Instance.activeSpawnPoints;

        if (activePoints.Count == 0)
        {
            _locationName = Instance.GetLocationFromPosition(_default[_index % _default.Length].position);
            return _default[_index % _default.Length].position;
        }

        var defaultPoints = _default != null ? _default.Select(sp => sp.position) : null;
        if (defaultPoints != null && activePoints.SequenceEqual(defaultPoints))
        {
            foreach (var point in activePoints.ToArray()) // loop over copy to avoid potential exceptions
            {
                activePoints.Remove(point);
                activePoints.Add(point);
            }
        }

        _locationName = Instance.GetLocationFromPosition(activePoints[_index % activePoints.Count]);
        return activePoints[_index % activePoints.Count];
    }

    /// <summary>
    /// Labels a position from three sources in turn. First its index among active spawn points
    /// ("start_area" plus that index), then configured area spawn points, then task devices whose
    /// spawning point lies within 0.1 units; otherwise it returns "unknown". The first two stages
    /// use Unity's approximate Vector3 equality.
    /// </summary>
    private string GetLocationFromPosition(Vector3 location)
    {
        for (int i = 0; i < activeSpawnPoints.Count; i++)
        {
            if (activeSpawnPoints[i] == location)
            {
                return "start_area" + i;
            }
        }
        
        for (int i = 0; i < mapAreas.Length; i++)
        {
            foreach (Transform spawnPoint in mapAreas[i].playerSpawnPoints)
            {
                if (spawnPoint.position == location)
                {
                    // Returns the id of the activeAreas element at the matched mapAreas index, not
                    // the mapAreas entry's own id, so activeAreas must reach that index.
                    return activeAreas.ElementAt(i).areaId;
                }
            }
        }
        
        // try looking for tasks

        var archivingDevices = FindObjectsByType<ArchivingDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var divingDevices = FindObjectsByType<DivingDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var eterometerDevices = FindObjectsByType<EterometerDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var morphogenDevices = FindObjectsByType<MorphogenDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var oxygenConsumptionDevices = FindObjectsByType<OxygenConsumptionDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);
        var plantStructuringDevices = FindObjectsByType<PlantStructuringDevice>(FindObjectsInactive.Include, FindObjectsSortMode.None);

        // Unlike SetupWallBlockers and GetTaskList, this list includes the remote multiplayer
        // areas of every campaign.
        var multiplayerAreas = new List<AreaInfos>();
        foreach (var remoteMultiplayerAreaInfo in PrototypeGCFDownloader.RemoteMultiplayerAreaInfos)
        {
            var multiplayerArea = new AreaInfos();
            multiplayerArea.minPlayerCount = int.MaxValue;
            multiplayerArea.areaId = remoteMultiplayerAreaInfo.areaId;
            multiplayerArea.tasksInfos = new List<AreaTaskInfos>();
            foreach (var remoteMultiplayerAreaInfoTasksInfo in remoteMultiplayerAreaInfo.tasksInfos)
            {
                var areaTask = new AreaTaskInfos();
                areaTask.taskId = remoteMultiplayerAreaInfoTasksInfo.taskId;
                areaTask.areaId = remoteMultiplayerAreaInfo.areaId;
                areaTask.microStops = new List<MicroStopInfos>();
                multiplayerArea.tasksInfos.Add(areaTask);
            }

            multiplayerAreas.Add(multiplayerArea);
        }

        var areas = algoSymbiosisSDK.SessionState.sm.GameplayAreas.Concat(multiplayerAreas);
        foreach (var gameplayArea in areas)
        {
            foreach (var taskInfo in gameplayArea.tasksInfos)
            {
                foreach (ArchivingDevice buttonsHoldDevice in archivingDevices)
                {
                    // The first device, in area, task and device-type order, that belongs to the
                    // task and sits within 0.1 units decides the label.
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
                foreach (DivingDevice buttonsHoldDevice in divingDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
                foreach (EterometerDevice buttonsHoldDevice in eterometerDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
                foreach (MorphogenDevice buttonsHoldDevice in morphogenDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
                foreach (OxygenConsumptionDevice buttonsHoldDevice in oxygenConsumptionDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
                foreach (PlantStructuringDevice buttonsHoldDevice in plantStructuringDevices)
                {
                    if (buttonsHoldDevice.SessionGUID == taskInfo.taskId && Vector3.Distance(buttonsHoldDevice.spawningPoint.position, location) < 0.1f)
                    {
                        return "task_" + taskInfo.taskId;
                    }
                }
            }
        }

        return "unknown";
    }

    /// <summary>
    /// Inspector-editable data for one area: its taskIds are matched against device SessionGUIDs,
    /// and its spawn transforms feed ComputeSpawnPoints and the location lookup.
    /// </summary>
    [Serializable]
    public struct RuntimeAreaInfos
    {
        public string areaId;
        public int minPlayerCount;
        public string[] taskIds;
        public GameObject[] wallBlockerObjects;
        public Transform[] playerSpawnPoints;

        /// <summary>
        /// SetupWallBlockers calls this with false for each active area to remove its blockers.
        /// </summary>
        public void EnableWallBlockers(bool _state)
        {
            foreach (var wb in wallBlockerObjects)
            {
                wb.SetActive(_state);
            }
        }
    }
}
