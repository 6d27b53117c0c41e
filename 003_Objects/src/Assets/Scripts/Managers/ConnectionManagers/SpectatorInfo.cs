/*
 * Plain data container for one spectator snapshot of a match, covering players, AI, meeting and
 * voting state, bodies, sabotages, the day cycle, artifacts, cosmetics, the safe zone and pickups.
 * It holds no logic, so whoever builds or reads a snapshot fills and reads its public fields
 * directly.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Managers.ConnectionManagers
{
    /// <summary>
    /// Marks the class as serializable so its public fields, including the nested arrays and lists,
    /// can be written and read as one object.
    /// </summary>
    [System.Serializable]
    public class SpectatorInfo
    {
        public int dataTime;
        public string UserId;
        public bool isPublic;
        public SpectatorInitPlayerInfo[] playersInitInfo;
        public SpectatorAIInfo[] AIsInfo;
        public SpectatorPlayerInfo[] playersInfo;
        public int gameState;
        public bool inMeeting;
        public string currentReportingPlayer;
        public List<string> currentVotedPlayers;
        public List<string> ActiveSabotages;
        public List<GameReplicationData.GameBody> Bodies;
        public bool ClearBodies;
        public List<GameReplicationData.DraggedBody> DraggedBodies;
        public List<CuckooEggInfo> CuckooEggSpawns;
        public bool shuttleActive;
        public bool shuttleOnRightOrTravellingToRight;
        public int currentGod;
        public bool currentGodIsMad;
        public CycleState cycleState;
        public int cycleDuration;
        public int cycleTimeElapsed;
        public List<int> inactiveGhostCandles;
        public int[] artifactPositionIDs;
        public int[] artifactPrefabIDs;
        public List<int> inactiveArtifacts;
        public int[] activeDynamicArtifactDynamicKeys;
        public float[] activeDynamicArtifactDynamicPosesX;
        public float[] activeDynamicArtifactDynamicPosesY;
        public List<AssignedSpecialCosmetics> playerSpecialCosmetics;
        public bool hasSafeZone;
        /// <summary>
        /// Safe-zone positions are stored as separate X and Y floats rather than as vectors.
        /// </summary>
        public float safeZonePositionX;
        public float safeZonePositionY;
        public float safeZoneTargetPositionX;
        public float safeZoneTargetPositionY;
        public float safeZoneRadius;
        public float safeZoneTargetRadius;
        public float timeSinceLastSafeZone;
        public EventPickupInfo[] pickups;
    }
}
