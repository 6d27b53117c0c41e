/*
 * Holds game-wide settings that a backend response delivers in its body. These cover modifier
 * lists per pet keyed by string, global silver and XP rate boosts, a pet usage reset time, the
 * current pet of the week with its banner, a server timestamp, wallet conditions and streamer
 * cosmetics.
 */
using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

namespace ClawMachine
{
    [Serializable]
    public class GlobalData
    {
        public Dictionary<string, PetModifiers[]> petsProperties;
        public int globalIncreasedSilverRate;
        public int globalIncreasedXPRate;
        public long petUsageResetIn;
        public PetOfTheWeek validPetOfTheWeek;
        public long serverTimeStamp;
        public Dictionary<string, WalletCurrency> walletCondition;
        public Dictionary<string, StreamerCosmetic> streamerCosmetics;
    }
    
    [Serializable]
    public class GatherGlobalData : BackendResponse
    {
        public GlobalData body;
    }

    [Serializable]
    public class StreamerCosmetic
    {
        public string unlockableId;
        public string unlockableName;
        public string uid;
    }
    
    [Serializable]
    public partial class PetModifiers
    {
        public string currencyType;
        public bool isGlobalModifier;
        public string modifierType;
        public int modifierValue;
    }
    
    [Serializable]
    public partial class PetOfTheWeek
    {
        /// <summary>
        /// A fixed multiplier of 3 for the pet of the week; as a const it is compiled into each
        /// caller, so changing it means rebuilding the code that reads it.
        /// </summary>
        public const int POTW_MULTIPLIER = 3;
        public string key;
        public string petId;
        public long expiresIn;
        public long startDate;
        public long expiryDate;
        public MenuAsset menuAsset;
        public BannerColor bannerColor;
    }
}
