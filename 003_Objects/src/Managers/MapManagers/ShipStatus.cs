using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Managers.MapManagers
{
    /// <summary>
    /// A system (room) of the ship, with the area it covers.
    /// </summary>
    public class ShipSystem : MonoBehaviour
    {
        public string SystemName;
        public Vector2 size = new Vector2(10f, 10f);

        public bool Contains(Vector3 position)
        {
            var offset = (Vector2)(position - transform.position);
            return Mathf.Abs(offset.x) <= size.x / 2f && Mathf.Abs(offset.y) <= size.y / 2f;
        }
    }

    /// <summary>
    /// The consoles sabotages are fixed at, by sabotage id.
    /// </summary>
    public class SabotageConsolesHandler
    {
        private readonly Dictionary<string, GameObject> consoles = new Dictionary<string, GameObject>();

        public void Register(string sabotageId, GameObject console) => consoles[sabotageId] = console;

        public GameObject GetConsole(string sabotageId) => consoles.TryGetValue(sabotageId, out var console) ? console : null;
    }

    /// <summary>
    /// The ship: its systems, and the consoles of its sabotages.
    /// </summary>
    public class ShipStatus : MonoBehaviour
    {
        private static ShipStatus instance;

        /// <summary>The ship of the map (made the first time it is asked for on a map without one).</summary>
        public static ShipStatus Instance => instance != null ? instance : instance = FindObjectOfType<ShipStatus>() ?? new GameObject(nameof(ShipStatus)).AddComponent<ShipStatus>();

        public SabotageConsolesHandler SabotageConsolesHandler { get; } = new SabotageConsolesHandler();

        private void Awake() => instance = this;

        /// <summary>The system at the position; null outside every system.</summary>
        public ShipSystem GetSystem(Vector3 position) => FindObjectsOfType<ShipSystem>().FirstOrDefault(s => s.Contains(position));

        public ShipSystem GetCurrentSystem(Vector3 position) => GetSystem(position);
    }

    /// <summary>
    /// The reactor system.
    /// </summary>
    public class ReactorSYSObject : MonoBehaviour
    {
        public string SystemName = "Reactor";
    }

    /// <summary>
    /// The ship's sabotages.
    /// </summary>
    public static class SabotageTaskHandler2
    {
        public const string SABOTAGE_ID_CORE_ONLINE_MIRA = "core_online_mira";
        public const string SABOTAGE_ID_CORE_ONLINE_SKELD = "core_online_skeld";
    }

    /// <summary>
    /// The events of the ship's tasks.
    /// </summary>
    public static class TaskHandler2
    {
        public enum TaskEvents
        {
            DroneVisionInitalize
        }
    }

    /// <summary>
    /// The map the room plays on.
    /// </summary>
    public static class MapOptions
    {
        public static EMap CurrentMap = EMap.Skeld;

        public static EMap GetMapEnum() => CurrentMap;
    }

    /// <summary>
    /// The ship's production: the parts added to the ship, and how long one takes to build.
    /// </summary>
    public static class ProductionManager
    {
        public enum EProductionPartType
        {
            Furniture
        }

        public static TimeSpan ConstructionTime = TimeSpan.FromSeconds(20);

        private static readonly Dictionary<EProductionPartType, int> parts = new Dictionary<EProductionPartType, int>();

        public static int GetParts(EProductionPartType type) => parts.TryGetValue(type, out var count) ? count : 0;

        public static void AddPartToShip(EProductionPartType type, int count) => parts[type] = GetParts(type) + count;
    }
}
