/// <summary>
/// The values of EGachaContent that EventPopup.cs name.
/// </summary>
public enum EGachaContent
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or reordering one
    /// shifts every number after it.
    /// </summary>
    Message,
    BonusXP,
    BonusXPGlobal,
    BonusWinXP,
    BonusLoseXP,
    BonusLvlFourXP,
    BonusLvlThreeXP,
    BonusLvlTwoXP,
    CoinLootChance,
    LootTierChance,
    SurviveChmTime,
    StaminaRegen,
    DecontaminateTime,
    QuarantineTime,
    TotalInfectedPerRound,
    KillAll,
    InstaChamberCharge,
    ItemUnlock,
    HideInfectedTag,
    PreventAdminControllingVariables,
    SafeRoomPreventChmFromEntering,
    EnforceHmLimitPerRound,
    DisableHighestHpDeath,
    LockToFirstPerson,
    /// <summary>
    /// Its value is 24, after LockToFirstPerson, apart from the other level bonuses at 5 to 7.
    /// </summary>
    BonusLvlFiveXP,
    BonusQuestXP,
    KillAllProtectionExpiration
}
