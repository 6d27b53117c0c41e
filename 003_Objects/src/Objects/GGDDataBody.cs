/*
 * Serializable payload of player and game state returned inside GGDDataResponse, grouping
 * unlockables, pet data and usage counts, XP and silver rates, announcements, offers and gifts,
 * claw machines, flight passes, block list, tutorial status and menu themes. Reference-typed
 * fields start null and arrays or dictionaries stay null until filled, so readers need null
 * checks.
 */
using Assets.Scripts.Objects;
using ClawMachine;
using UnityEngine;

namespace Objects
{
    [System.Serializable]
    public partial class GGDDataBody
    {
        public UnlockablesInfoBody ggdUnlockables;
        /// <summary>
        /// String-keyed maps; a key's absence is distinct from a null map.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, UserUnlockable> userUnlockables;
        public System.Collections.Generic.Dictionary<string, PetModifiers[]> petsProperties;
        public int globalIncreasedSilverRate;
        public int globalIncreasedXPRate;
        public System.Collections.Generic.Dictionary<string, int> petUses;
        /// <summary>
        /// Explicitly default(long), which is 0, the same value an unset long would hold.
        /// </summary>
        public long petUsageResetIn = default(long);
        public PetOfTheWeek validPetOfTheWeek;
        public Announcements validAnnouncements;
        public int remainingTime;
        public int rewardIndex;
        public int xpBoostRate;
        public long xpBoostRemainingTime;
        public System.Collections.Generic.Dictionary<string, EarlyAccessPackage> earlyAccess;
        public ClawMachineStatus clawMachineStatus;
        public GiftableRestriction giftableRestriction;

        public BannerData bannerData;
        /// <summary>
        /// Both arrays share the PlayerOffers type; one holds offers, the other unopened ones.
        /// </summary>
        public Assets.Scripts.Objects.PlayerOffers[] playerOffersResponse;
        public Assets.Scripts.Objects.PlayerOffers[] unopenedOffers;
        public Assets.Scripts.Objects.GiftOffers[] unopenedGifts;
        /// <summary>
        /// Claw machines keyed by string, each value a GachaMachine.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, GachaMachine> clawMachinesList;
        public DustShopConfig dustShopConfig;
        public FlightPassConfig playerFlights;
        public BlockedPlayer[] playerBlockList;
        public FlightAutoClaimResult autoGrantResult;
        public TutorialStatus tutorialStatus;
        /// <summary>
        /// Uses the nested MenuThemeData type declared inside MenuThemes.
        /// </summary>
        public MenuThemes.MenuThemeData menuThemes;
	}
}
