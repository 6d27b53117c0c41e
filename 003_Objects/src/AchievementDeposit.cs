/*
 * Holds one deposit result: a success flag, a currency type and an amount.
 */
using System;
[System.Serializable]
public partial class AchievementDeposit
{
    public bool isSuccess;
    public string currencyType;
    public int value;
}
