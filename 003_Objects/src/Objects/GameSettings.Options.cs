/*
 * Holds one room's settings as serializable fields with their defaults, and nests byte enums that
 * list the choices some settings offer. InspectorName only changes the label shown in Unity's
 * inspector; each member's stored value is still its position. The int and float setting fields
 * are plain numbers and are not typed as these enums. Fields marked NonSerialized are skipped by
 * the serializer, so they keep their initializer value on a loaded object.
 */
using System;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// A room's game settings: their values and the choices each offers.
    /// </summary>
    [Serializable]
    public partial class GameSettings
    {
        /// <summary>
        /// It has no initializer, so a new object starts at zero.
        /// </summary>
        public int randomSeed;
        /// <summary>
        /// Fifteen is 0 and Sixty is 3; the stored byte is the position, not the number shown.
        /// </summary>
        public enum DiscussionTime : byte
        {
            [InspectorName("15")] Fifteen,
            [InspectorName("30")] Thirty,
            [InspectorName("45")] FortyFive,
            [InspectorName("60")] Sixty

        }
        /// <summary>
        /// Zero is the first member, so the byte 0 means Zero and a new field of this type defaults
        /// to it.
        /// </summary>
        public enum EmergenciesNumber : byte
        {
            [InspectorName("0")] Zero,
            [InspectorName("1")] One,
            [InspectorName("2")] Two,
            [InspectorName("3")] Three
        }
        public enum EmergencyCooldown : byte
        {
            [InspectorName("10")] Ten,
            [InspectorName("20")] Twenty,
            [InspectorName("30")] Thirty,
            [InspectorName("40")] Forty,
            [InspectorName("50")] Fifty,
            [InspectorName("60")] Sixty

        }
        /// <summary>
        /// Seven steps of five: Ten is 0 and Forty is 6, so TwentyFive is 3.
        /// </summary>
        public enum KillCooldown : byte
        {
            [InspectorName("10")] Ten,
            [InspectorName("15")] Fifteen,
            [InspectorName("20")] Twenty,
            [InspectorName("25")] TwentyFive,
            [InspectorName("30")] Thirty,
            [InspectorName("35")] ThirtyFive,
            [InspectorName("40")] Forty

        }
        public enum MorphCooldown : byte
        {
            [InspectorName("5")] Five,
            [InspectorName("10")] Ten,
            [InspectorName("15")] Fifteen,
            [InspectorName("20")] Twenty
        }
        /// <summary>
        /// There is no InspectorName here, so the inspector shows the member names; Slow is 0 and
        /// High is 2.
        /// </summary>
        public enum PlayerSpeed : byte
        {
            Slow,
            Medium,
            High

        }

        /// <summary>
        /// VeryDark is 0 and High is 4.
        /// </summary>
        public enum PlayerVision : byte
        {
            VeryDark,
            Dark,
            Low,
            Medium,
            High

        }
        /// <summary>
        /// Forty is 0 and Ninety is 5.
        /// </summary>
        public enum SabotageCooldown : byte
        {
            [InspectorName("40")] Forty,
            [InspectorName("50")] Fifty,
            [InspectorName("60")] Sixty,
            [InspectorName("70")] Seventy,
            [InspectorName("80")] Eighty,
            [InspectorName("90")] Ninety

        }
        public enum TaskBarVisibility : byte
        {
            Shown,
            AfterMeetings,
            Hidden

        }
        public enum VotingTime : byte
        {
            [InspectorName("15")] Fifteen,
            [InspectorName("30")] Thirty,
            [InspectorName("45")] FortyFive,
            [InspectorName("60")] Sixty

        }
        /// <summary>
        /// Shown is 0, so a VotingType field starts as Shown.
        /// </summary>
        public enum VotingType : byte
        {
            Shown,
            Colorblind,
            Blind
        }

        public EGameMode gameMode;
        public bool isRecommended;
        public bool lockLobby;
        /// <summary>
        /// A new settings object allows fifteen players and, below, has two impostors and two
        /// neutrals.
        /// </summary>
        public int maxPlayers = 15;
        public bool autoScaleImposters = false;
        public bool autoScaleNeutrals = false;

        public int impostorsNumber = 2;

        public int neutralsNumber = 2;
        /// <summary>
        /// Thirty here is the plain number 30, while DiscussionTime.Thirty stores 1; nothing here
        /// converts one to the other.
        /// </summary>
        public int discussionTime = 30;
        public int votingTime = 10;
        public bool visualRange = false;
        public int crewmatesVision = 2;
        public int impostorsVision = 3;
        public int jesterVision = 3;
        public int vultureVision = 3;
        public int pigeonVision = 3;
        public int falconVision = 3;
        public int pelicanVision = 3;
        public int ravenVision = 3;
        public int cuckooVision = 3;
        /// <summary>
        /// A float defaulting to 1; the PlayerSpeed enum is a separate type.
        /// </summary>
        public float playersSpeed = 1;
        public int tasksPerPlayer = 4;
        public float tasksPerPlayerOffset = 0;
        public int godzillaCooldown = 5;
        public int killCooldown = 3;

        /// <summary>
        /// Not serialized, so this value is not saved with the object and is not part of the flat
        /// map either.
        /// </summary>
        [NonSerialized]
        public int maxCorruptionLevel = 50;
        public int emergencyCooldown = 5;
        public int sabotageCooldown = 3;
        /// <summary>
        /// Both enum fields start at their first member.
        /// </summary>
        public TaskBarVisibility taskBarVisibility = TaskBarVisibility.Shown;
        public VotingType votingType = VotingType.Shown;
        public bool hideEjects = false;
        public bool proximityChat = false;
        public bool randomStartPositions = false;

        public bool flashlightModeGoose = false;
        public bool flashlightModeDuck = false;
        public bool flashlightModeJester = false;
        public bool flashlightModeVulture = false;
        public bool flashlightModePigeon = false;
        public bool flashlightModeFalcon = false;
        public bool flashlightModePelican = false;
        public bool flashlightModeRaven = false;
        public bool flashlightModeCuckoo = false;
        public int emergenciesNumber = 4;
        public bool blindImpostors = false;

        public bool hideVisualTasks = false;
        public bool assignFakeTasks = false;
        public bool roleReveal = false;
        public bool autoKick = false;
        /// <summary>
        /// It is a byte, so it holds 0 to 255.
        /// </summary>
        public byte gameModeIndex;
        public bool openingStatements = false;
        public bool disableSpectators = false;
        public int inGameDucks = 0;
        /// <summary>
        /// Synced under "InGameNeutrals"; with inGameDucks, these are copied straight across, not
        /// mapped.
        /// </summary>
        public int inGameNeutrals = 0;
        public int draftTimer = 10;
    }
}
