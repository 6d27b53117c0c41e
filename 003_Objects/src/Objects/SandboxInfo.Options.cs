using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects
{
    /// <summary>The sandbox's options: roles, tasks, vanishing, speeds and spawns.</summary>
    public partial class SandboxInfo
    {
        public bool RandomRoleSpawns;
        /// <summary>How many players each role changes to.</summary>
        public Dictionary<RoleType, int> RoleChanges = new Dictionary<RoleType, int>();

        public bool TaskSpawnChange;
        public bool TransformTaskLevel;
        public Dictionary<TaskType, float> TaskLevel = new Dictionary<TaskType, float>();

        public bool ItemVanish;
        public bool GooseVanish;

        public bool SpeedChanges;
        public bool DisableSpeedCaps;
        public TransformObject[] RolesNotToSpawn = new TransformObject[0];

        public bool StartGooseSpawn;
        public string[] RoleStartingKeys = new string[0];
        /// <summary>Where the roles spawn, by option key.</summary>
        public Dictionary<string, TransformObject> RoleSpawnOptions = new Dictionary<string, TransformObject>();

        public bool StartPigSpawn;
        public string[] TaskStartingKeys = new string[0];
        public Dictionary<string, List<Vector2>> TaskSpawnOptions = new Dictionary<string, List<Vector2>>();

        public bool ObjectVanish;
        public List<sbyte> ObjectVanishTimes = new List<sbyte>();

        public bool LobbyPeasants;

        public bool RandomEggCount;

        /// <summary>The walking speed and sprint factor (-1: the game's own).</summary>
        public float BaseWalkSpeed = -1f;
        public float BaseSprintMultiplier = -1f;
    }
}
