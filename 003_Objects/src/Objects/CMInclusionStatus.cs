/*
 * Two serializable enums: CMInclusionStatus, where Any sits beside Included and Excluded, and
 * WalletType for kinds of wallet balance.
 */
using System;

namespace Objects;

[Serializable]
public enum CMInclusionStatus
{
    None,
    Included,
    Excluded,
    Any
}

[Serializable]
public enum WalletType
{
    BALANCE,
    LIFETIME_EARNED_BALANCE,
    LIFETIME_BOUGHT_BALANCE,
    INTERVAL_BALANCE,
    CENTRALIZED_GGD_PAX_PREMIUM,
    PAXPREMIUM_WALLET
}
