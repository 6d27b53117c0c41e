using Objects;

namespace Assets.Scripts.Objects
{
    /// <summary>
    /// A machine as the claw machine screen shows it: its key, place in the row, price, prize pictures and dust.
    /// </summary>
    public partial class GachaMachine
    {
        /// <summary>The machine's key: its id.</summary>
        public string machineKey => machineId;

        /// <summary>The machine's place in the row of machines.</summary>
        public int machineLocation;

        /// <summary>A play's price, and the currency it is paid in (LGConstants).</summary>
        public int price;

        public string currency = LGConstants.BASE_CURRENCY;

        /// <summary>How many prize pictures the machine has.</summary>
        public int numOfUnlockImages = 1;

        /// <summary>The dust a duplicate of the machine's theme is worth.</summary>
        public int dust;
    }

    public partial class GachaPrize
    {
        public GachaPrize() { }

        public bool isDuplicate;

        public string prizeKey;

        public string prizeName;

        public GachaPrizeInfo prizeInfo = new GachaPrizeInfo();

        public UnlockableProgress unlockableProgress = new UnlockableProgress();
    }

    public partial struct OfferUnlockable
    {
        /// <summary>A gacha unlockable offered as a prize: its id, how many, and its dust value.</summary>
        public OfferUnlockable(string _id, int _value, int _dustValue)
        {
            type = EOfferUnlockableType.Unlockable;
            id = _id;
            value = _value;
            dusted = false;
            dustValue = _dustValue;
            flightId = null;
            mysteryItem = null;
            isGuaranteedPull = false;
            guaranteedDust = null;
            index = 0;
            cost = 0;
        }

        /// <summary>Where the prize shows among the prizes (2 for the last one).</summary>
        public int index;

        /// <summary>The dust a duplicate prize turns into.</summary>
        public int cost;
    }
}

namespace Assets.Scripts.Objects
{
    public partial class GachaMachine
    {
        /// <summary>The machine's shown name.</summary>
        public string displayName => machineName ?? machineId;

        /// <summary>The prizes the machine may give: its current loot table.</summary>
        public System.Collections.Generic.List<GachaPossiblePrize> possiblePrizes => currentLootTable ?? new System.Collections.Generic.List<GachaPossiblePrize>();

        /// <summary>How many prizes the machine holds in all.</summary>
        public int totalCount;
    }

    public partial class GachaPossiblePrize
    {
        /// <summary>The prize's category (its tier's name, e.g. "rare").</summary>
        public string prizeCategory = string.Empty;
    }

    public partial class GachaMachineStats
    {
        /// <summary>The player's pulls on the machine, oldest first.</summary>
        public System.Collections.Generic.List<ClawMachinePrize> pulls = new System.Collections.Generic.List<ClawMachinePrize>();

        /// <summary>For each prize of the machine, whether it is still to be claimed.</summary>
        public System.Collections.Generic.List<bool> unclaimedPulls = new System.Collections.Generic.List<bool>();

        /// <summary>The player's pull count, as the backend sends it.</summary>
        public string userPulls = "0";

        /// <summary>Seconds until the machine's pulls come back.</summary>
        public long timetillNextPulls;

        public bool pulled => pulls.Count > 0;

        public ClawMachinePrize LastPull => pulls.Count > 0 ? pulls[pulls.Count - 1] : null;

        public ClawMachinePrize GetMostRecentPull()
        {
            ClawMachinePrize latest = null;
            foreach (ClawMachinePrize pull in pulls)
                if (latest == null || pull.pulledAt > latest.pulledAt)
                    latest = pull;
            return latest;
        }
    }
}

namespace Assets.Scripts.Objects
{
    public partial class GachaPossiblePrize
    {
        /// <summary>The prize's weight in its tier.</summary>
        public float equippedPercentage;

        /// <summary>The prize's tier (0 is the prize itself, higher tiers pay out honks).</summary>
        public int prizeTier;

        /// <summary>The unlockable the prize gives, by id.</summary>
        public string unlockableId;
    }

    public partial struct GachaNumberRange
    {
        /// <summary>A range compared with an amount by its most: above when even its most is above.</summary>
        public static bool operator >(GachaNumberRange range, int amount) => range.max > amount;

        public static bool operator <(GachaNumberRange range, int amount) => range.max < amount;

        public override string ToString() => min == max ? max.ToString() : min + "-" + max;
    }
}

namespace Assets.Scripts.Objects
{
    public partial class GachaMachine
    {
        /// <summary>The festival's title and description keys, whether the description is used as it is, and its lines.</summary>
        public string localisationTitle;

        public string localisationContent;

        public bool usePremadeText;

        public GachaContent[] festivalContent = new GachaContent[0];

        /// <summary>Whether the festival sets its own end (availabilityDates' end) rather than running on.</summary>
        public bool overrideEndTime;

        public System.DateTime endTime => System.DateTimeOffset.FromUnixTimeMilliseconds(availabilityDates.endDate).UtcDateTime;
    }
}
