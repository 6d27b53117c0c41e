/*
 * Declares serializable data containers with no logic that describe replicated game state:
 * per-player data, an extended record for the local player, round-wide game data, and sabotage and
 * map-event data. PlayerReplicationData, GameReplicationData and SabotageReplicationData all
 * derive from BaseReplicationData. LocalPlayerReplicationData derives from PlayerReplicationData,
 * so it carries every player field plus its own. Nested types group related values such as bodies,
 * draft state and sabotage timers. Nothing here fills, checks or orders these fields, so unset
 * strings and collections stay null and numbers and bools stay zero or false.
 */
using System;
using System.Collections.Generic;
using Objects.Shared;

namespace Assets.Scripts.Managers.ConnectionManagers
{
    /// <summary>
    /// Because it derives from PlayerReplicationData, one instance holds both the shared player
    /// fields and the extra local values below.
    /// </summary>
    [Serializable]
    public class LocalPlayerReplicationData : PlayerReplicationData
    {
        public string SpecialTargetUserId;
        public string[] CurrentKnownTeammates;
        public bool OtherTeamsAreKnown;
        public string[] CurrentRealTasks;
        public string[] CurrentFakeTasks;
        public string[] AllLockPickTasks;
        public string[] CurrentLockPickTasks;
        public DraftStartInfo DraftInfo;
        public Dictionary<string, LocalTimerTask[]> CurrentLocalTimers;

        public int NumberOfEmergencies;
        public int HeldItemIndex;
        public short[] AssassinTargets;

        public string MorphedAs;
        public string MorphedStartTime;

        public string esperId;
        public string esperTarget;
        public Dictionary<string, string[]> AttachedVillagers;

        public bool jailLocked;
        public bool camerasActivated;
        public bool intercomRepaired;
        public bool hasBroadcasted;

        public bool IsMimed;

        public byte TicketsCollected;
        public bool IsInfected;
        public bool IsCorrupted;
        public int corruptionLevel;

        public string CupidMark;
        public int CupidMarkTimestamp;

        /// <summary>
        /// Coordinates are strings, not numbers, so readers must parse them before use;
        /// MorphedStartTime above is likewise a string.
        /// </summary>
        public string XPos;
        public string YPos;
        public int RandomSpawnIndex;

        public string[] playerRoleReconnectionArgs;

        /// <summary>
        /// It is nested here and referenced only by DraftInfo, so draft state travels with
        /// LocalPlayerReplicationData instances and never with the base player record.
        /// </summary>
        [Serializable]
        public class DraftStartInfo
        {
            public int myTurn;
            public int playerCount;
            public int currentTurn;
            public short[] currentChoices;
            public int timer;
            public int maxTime;
            public Dictionary<string, byte> selections;
            public bool isEnd;
            public byte myRole;
            public int[] disconnects;
            public int[] halfDisconnects;
            public string[] playerNames;

        }
    }

    [Serializable]
    public class PlayerReplicationData : BaseReplicationData
    {
        public string UserId;
        public bool IsSuperSpeaker;
        public bool IsGhost;
        public EDeathReason DeathReason;
        public bool IsSpectating;

        //Roles
        public byte Role;
        public bool HasKilledThisRound;

        public string CurrentRoom;

        public bool InPelican;
        public string PelicanId;

        public bool IsDowned;

        public int InvestigatedState;

        public bool IsMummy;

        public byte CrowState;

        public bool ThrallFrozen;
        public int ThrallTimer;
        public bool IsPlayerLatched;

        public bool IsDroned;
        public bool IsRabbit;
        public bool IsCuckoo;
        public bool IsRaven;

        public EMapDimension currentDimension;

        public int TeamId;
    }

    /// <summary>
    /// The list and array fields here start out null, so a consumer must check Bodies,
    /// DraggedBodies, pickups and the rest before iterating.
    /// </summary>
    [Serializable]
    public class GameReplicationData : BaseReplicationData
    {
        public bool isPublic;
        public byte GameState;
        public int GameMode;
        public int GameModeTimer;
        public int ghNumGeeseAlive;
        public bool LastVillagerActive;

        public string StartRoundTime;

        public List<GameBody> Bodies;
        public List<DraggedBody> DraggedBodies;
        public bool ClearBodies;
        public List<CuckooEggInfo> CuckooEggSpawns;

        public string CurrentReportingPlayer;
        public List<string> CurrentVotedPlayers;

        public bool HasMimic;

        public List<MapFeatureReconnectionData> mapFeatureReconnectionDatas;

        public bool hasSafeZone;
        /// <summary>
        /// The safe zone is split into float components: a current centre and radius, and a target
        /// centre and radius.
        /// </summary>
        public float safeZonePositionX;
        public float safeZonePositionY;
        public float safeZoneTargetPositionX;
        public float safeZoneTargetPositionY;
        public float safeZoneRadius;
        public float safeZoneTargetRadius;
        public float timeSinceLastSafeZone;
        public string[] TLCCamoDuckIDs;

        public DestroyedBuildingInfo[] destroyedBuildings;
        public EventPickupInfo[] pickups;

        [Serializable]
        public class GameBody
        {
            /// <summary>
            /// As with the player record, the body position is string-encoded and needs parsing.
            /// </summary>
            public string XPos;
            public string YPos;
            public string Id;
            public string Room;
            public bool Grabbed;
            public BodyType Type;
        }

        [Serializable]
        public class DraggedBody
        {
            public string Id;
            public string DraggedId;

            /// <summary>
            /// Declaring this constructor removes the implicit parameterless one, so code that
            /// creates a DraggedBody must pass both the body id and the dragged id.
            /// </summary>
            public DraggedBody(string bodyId, string draggedId)
            {
                Id = bodyId;
                DraggedId = draggedId;
            }
        }

        [Serializable]
        public class MapFeatureReconnectionData
        {
            public EMapFeature mapFeature;
            public bool isEnabled;
        }

        /// <summary>
        /// As a struct it is copied by value, and default(DestroyedBuildingInfo) has buildingId 0
        /// and the enum's zero value.
        /// </summary>
        [Serializable]
        public struct DestroyedBuildingInfo
        {
            public int buildingId;
            public GodzillaDestroyedBuildingType destroyedBuildingType;

            public DestroyedBuildingInfo(int _buildingId, GodzillaDestroyedBuildingType _destroyedBuildingType)
            {
                this.buildingId = _buildingId;
                this.destroyedBuildingType = _destroyedBuildingType;
            }
        }
    }

    [Serializable]
    public class SabotageReplicationData : BaseReplicationData
    {
        public List<string> ImposterTasks;

        public List<string> ActiveSabotages;
        /// <summary>
        /// Each string key maps to an int array, and nothing in this type ties these keys to the
        /// names in ActiveSabotages.
        /// </summary>
        public Dictionary<string, int[]> ActiveSabotageTimers;

        public bool ChandelierDropped;

        public bool ShuttleMoving;
        public bool ShuttleActive;
        public bool ShuttleOnRight;
        public bool ShuttleSabotaged;
        public float ShuttleMoveTimeElasped;

        public bool boatMoving;
        public bool boatOnNorthSide;
        public float boatTimeElapsed;

        public HuntEventInfo.EHuntType currentHuntType;

        public bool mayanTorchesSabo;

        public bool isTeleporterActive;
        public int damageTeleporterChance;

        public GodSabotageData FeedGodSabo;

        public WarlockData WarlockInfo;

        public SabotageData SandstormInfo;

        public CycleState cycleState;
        public int cycleDuration;
        public int cycleTimeElapsed;

        public ArtifactData artifactData;
        public List<int> inactiveGhostCandles;

        /// <summary>
        /// These three arrays are separate fields, so pairing a key with its X and Y by index
        /// relies on whoever fills them keeping the lengths equal.
        /// </summary>
        public int[] activeDynamicArtifactDynamicKeys;
        public float[] activeDynamicArtifactDynamicPosesX;
        public float[] activeDynamicArtifactDynamicPosesY;

        public List<AssignedSpecialCosmetics> playerSpecialCosmetics;

        [Serializable]
        public class GodSabotageData
        {
            public bool GodSaboActive;
            public string FoodConfiguration;
            public int CurrentGod;
            public int AmountToFeed;
        }

        [Serializable]
        public class SabotageData
        {
            public bool IsActive;
            public int ElapsedTime;
            public int MaxTime;
        }

        /// <summary>
        /// It inherits IsActive, ElapsedTime and MaxTime from SabotageData and adds a room name,
        /// while SandstormInfo uses the base type with no room.
        /// </summary>
        [Serializable]
        public class WarlockData : SabotageData
        {
            public string RoomName;
        }

        [Serializable]
        public class ArtifactData
        {
            /// <summary>
            /// Position ids and prefab ids sit in separate arrays, so any index pairing between
            /// them is kept by the code that fills them.
            /// </summary>
            public int[] artifactPositionIDs;
            public int[] artifactPrefabIDs;
            public List<int> inactiveArtifacts;
        }
    }
}
