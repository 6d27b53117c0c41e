/*
 * Describes a login bonus reward. It has a type string, arrays of currency deposits and unlockable
 * ids, and an XP boost reward named by an unlockable id.
 */
using System;

namespace Objects
{
    [Serializable]
    public class LoginBonusReward
    {
        public string type;
        public LoginBonusDeposit[] deposit;
        public LoginBonusUnlockable[] unlockable;
        public LoginBonusXPBoostReward xpBoost;
    }

    [Serializable]
    public partial class LoginBonusDeposit
    {
        public string currencyType;
        public int value;
    }

    [Serializable]
    public partial class LoginBonusUnlockable
    {
        public string unlockableId;
    }

    [Serializable]
    public class LoginBonusXPBoostReward
    {
        public string unlockableId;
    }

    [Serializable]
    public partial class LoginBonusXPBoost
    {
        /// <summary>
        /// The boost rate and the remaining time live in this class, not in
        /// LoginBonusXPBoostReward, which names only the unlockable.
        /// </summary>
        public int xpBoostRate;
        public long xpBoostRemainingTime;
    }
}
