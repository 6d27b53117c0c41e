using System;
using System.Collections.Generic;

namespace Assets.Scripts.Objects
{
    public partial class GachaMachine
    {
        /// <summary>How a play of the machine ends.</summary>
        public enum GachaPlayResult
        {
            None,
            Lose,
            Win,
            Jackpot
        }

        /// <summary>What a play grabbed: how it ended, the prizes' resources, and the prize held.</summary>
        [Serializable]
        public class GachaGrabbedResult
        {
            public GachaPlayResult result;
            public string[] resources = new string[0];
            public int activeIndex;
        }

        /// <summary>Every machine in play, by index.</summary>
        public static readonly List<GachaMachine> AllGacha = new List<GachaMachine>();

        /// <summary>How the machine's next play ends.</summary>
        public GachaPlayResult PlayEnum;

        /// <summary>The prizes' resources, the prize held and whether the local player plays, as set for the next play.</summary>
        public string[] PlayResources { get; private set; } = new string[0];
        public int PlayActiveIndex { get; private set; }
        public bool PlayIsLocal { get; private set; }

        /// <summary>Raised with the machine when it plays its set result.</summary>
        public static event Action<GachaMachine> OnPlayed;

        /// <summary>Sets the next play up: the prizes' resources, the prize held and whether the local player plays.</summary>
        public void INTERNAL_API_SETUP_result(string[] resources, int activeIndex, bool isLocalPlayer)
        {
            PlayResources = resources ?? new string[0];
            PlayActiveIndex = activeIndex;
            PlayIsLocal = isLocalPlayer;
        }

        /// <summary>Plays the result set (PlayEnum).</summary>
        public void INTERNAL_API_Play_enum() => OnPlayed?.Invoke(this);
    }
}
