/*
 * Plain serializable data classes that hold the backend's replies. Most reply types derive from
 * BackendResponse and add a single body field, whose type is either a primitive or one of the
 * payload classes declared alongside it. Payloads nest into each other through lists, arrays and
 * string-keyed dictionaries. The classes hold no behaviour beyond one read-only property on
 * GGDVersionBackendResponse.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// Every field is a value type, so a field that is never assigned reads as 0, or as false for
    /// enableGifting.
    /// </summary>
    [Serializable]
    public class GiftableRestriction
    {
        public int maxGift;
        public int period;
        public int xp;
        public int hasSent;
        public int giftableResetIn;
        public bool enableGifting;
    }

    [Serializable]
    public class ClawMachineStatus
    {
        public string Green;
        public string White;
    }

    [Serializable]
    public class DustShopConfig
    {
        /// <summary>
        /// Reference-typed fields such as this dictionary start as null until assigned, so code
        /// that reads them must check before enumerating.
        /// </summary>
        public Dictionary<string, bool> unlockables;
        public long remainingTimeMS;
        public long trueRemainingTime;
    }

    [Serializable]
    public partial class EarlyAccessPackage
    {
        public string allAccessTimestamp;
        public string unlockableId;
        public string purchaseId;
        public string descTextKey;
        public string purchaseButtonTextKey;
        public string costString;
        public string image1Url;
        public string image2Url;
    }

    [Serializable]
    public class AdRewardDataResponse : BackendResponse
    {
        /// <summary>
        /// AdRewardData also derives from BackendResponse, so this reply carries BackendResponse's
        /// members both on the wrapper and again inside body.
        /// </summary>
        public AdRewardData body;
    }

    [Serializable]
    public partial class AdRewardData : BackendResponse
    {
        /// <summary>
        /// Because the only constructor is private, new AdRewardData() compiles only inside this
        /// class and its other partial parts.
        /// </summary>
        private AdRewardData()
        {
        }

        public Dictionary<string, UserWallet> wallet;

        public int rewardLeft;

        public AdReward nextRewards;

        public AdReward rewardsForOid;

        public AdReward lastRewards;

        public long resetIn;

        public int consecutiveDayCount;

        public int nextLootBoxTier;

        public List<LootPrize> prizesInNextLoot;

        /// <summary>
        /// Two string keys lead to a LootPrize: the outer key picks an inner dictionary, and the
        /// inner key picks the prize within it.
        /// </summary>
        public Dictionary<string, Dictionary<string, LootPrize>> lootBoxes;
    }

    [Serializable]
    public class AdReward
    {
        public List<AchievementDeposit> currencies;

        public List<AdUnlockable> unlockables;

        public LootPrize prizes;

        public bool hasLootBox;
    }

    [Serializable]
    public partial class LootPrize
    {
        public List<AchievementDeposit> deposits;

        public List<AdUnlockable> unlockables;

        public string imageUrl;

        public string name;

        public string prizeId;

        public float probability;
    }

    [Serializable]
    public class AdUnlockable
    {
        public string unlockableId;

        public string currencyType;

        public int value;
    }

    [Serializable]
    public class UnlockablesInfoResponse : BackendResponse
    {
        public UnlockablesInfoBody body;
    }

    [Serializable]
    public class UnlockablesInfoBody
    {
        /// <summary>
        /// This array is null when never assigned, so callers should check it before indexing or
        /// looping.
        /// </summary>
        public UnlockableInfo[] unlockableInfo;

        public long serverTimestamp;
    }

    [Serializable]
    public partial class UnlockableInfo
    {
        public Unlockable rawUnlockable;

        public bool isAvailable;

        public bool isOnSale;

        public bool isAvailableExpiringSoon;

        public bool isOnSaleExpiringSoon;

        public long timeUntilIsAvailableExpiring;

        public long timeUntilIsOnSaleExpiring;
    }

    [Serializable]
    public class NonExistingGiftablesResponse : BackendResponse
    {
        /// <summary>
        /// Here body is the array itself, not an object that wraps one.
        /// </summary>
        public GiftableInfo[] body;
    }

    [Serializable]
    public class GiftableInfo
    {
        public string key;

        /// <summary>
        /// Costs nest two levels deep: each GiftableRecipe holds its own array of GiftableCost
        /// entries.
        /// </summary>
        public GiftableRecipe[] cost;

        public string type;

        public string name;
    }

    [Serializable]
    public class GiftableRecipe
    {
        public GiftableCost[] recipeCosts;
    }

    [Serializable]
    public class GiftableCost
    {
        public int cost;

        public string currencyType;
    }

    [Serializable]
    public partial class StringResponse : BackendResponse
    {
        /// <summary>
        /// StringResponse, LongResponse, IntResponse and FloatResponse differ only in the primitive
        /// type of body; the numeric ones read as 0 when body is never set.
        /// </summary>
        public string body;
    }

    [Serializable]
    public class LongResponse : BackendResponse
    {
        public long body;
    }

    [Serializable]
    public class AddBalanceResponse : BackendResponse
    {
        public AddBalanceResponseBody body;
    }

    [Serializable]
    public class LoginBonusResponse : BackendResponse
    {
        public LoginBonusResponseBody body;
    }

    [Serializable]
    public class AddBalanceResponseBody
    {
        /// <summary>
        /// This wallet maps strings straight to int, unlike the other replies here, which map to
        /// UserWallet objects.
        /// </summary>
        public Dictionary<string, int> userWallet;
    }

    [Serializable]
    public partial class LoginBonusResponseBody
    {
        public int remainingTime;

        public int rewardIndex;

        public bool canReward;

        public LoginBonusReward reward;

        public Dictionary<string, UserWallet> wallet;

        public Dictionary<string, UserUnlockable> unlockables;

        public LoginBonusXPBoost xpBoost;
    }

    [Serializable]
    public class IntResponse : BackendResponse
    {
        public int body;
    }

    [Serializable]
    public class FloatResponse : BackendResponse
    {
        public float body;
    }

    [Serializable]
    public class PetUsageResponse : BackendResponse
    {
        public PetUsageResponseBody body;
    }

    [Serializable]
    public class PetUsageResponseBody
    {
        public int petUseCount;

        public string unlockableId;
    }

    [Serializable]
    public partial class UserAchievementsResponse : BackendResponse
    {
        public UserAchievementsResponseBody body;
    }

    [Serializable]
    public class UserAchievementsResponseBody
    {
        /// <summary>
        /// Two levels of string keys lead to a UserAchievement, in the same shape as
        /// AchievementsResponse.Achievements.
        /// </summary>
        public Dictionary<string, Dictionary<string, UserAchievement>> achievements;
    }

    [Serializable]
    public class UserBanStateResponse : BackendResponse
    {
        /// <summary>
        /// The body type's name does not follow the wrapper's name, so look up
        /// GetUserReportStateResponseBody when tracing this reply.
        /// </summary>
        public GetUserReportStateResponseBody body;
    }

    [Serializable]
    public class GetUserReportStateResponseBody
    {
        public int state;

        public bool isPermanent;

        public long timeLeft;
    }

    [Serializable]
    public class BanStatusResponse : BackendResponse
    {
        public BanStatusResponseBody body;
    }

    [Serializable]
    public partial class BanStatusResponseBody
    {
        public bool isBanned;

        public long remainingBanTime;

        public string banReason;

        public string banReasonKey;
    }

    [Serializable]
    public class HandleUserAchievementsResponse : BackendResponse
    {
        public HandleUserAchievementsResponseBody body;
    }

    [Serializable]
    public class HandleUserAchievementsResponseBody
    {
        public List<AchievementResponse> achievements;
    }

    /// <summary>
    /// Adds no fields, so only the members inherited from BackendResponse carry data.
    /// </summary>
    [Serializable]
    public class EmptyResponse : BackendResponse
    {
    }

    [Serializable]
    public partial class AchievementsBackendResponse : BackendResponse
    {
        public AchievementsResponse body;
    }

    [Serializable]
    public class AchievementsResponse
    {
        public Dictionary<string, Dictionary<string, Achievement>> Achievements;
    }

    [Serializable]
    public class GGDVersionBackendResponse : BackendResponse
    {
        /// <summary>
        /// VersionMustUpdate reads through this field with null-conditional access, so it returns
        /// null instead of throwing when body or its Version is null.
        /// </summary>
        public GGDVersionResponse body;

        /// <summary>
        /// The version the backend serves; a client under it must update.
        /// </summary>
        public string VersionMustUpdate => body?.Version?.Version;
    }

    [Serializable]
    public class GGDVersionResponse
    {
        /// <summary>
        /// The property above reads this field and then GGDVersion's own Version member, giving the
        /// chain body.Version.Version.
        /// </summary>
        public GGDVersion Version;
    }

    [Serializable]
    public class UserWalletBackendResponse : BackendResponse
    {
        public UserWalletResponse body;
    }
}
