/*
 * Lists an achievement's currency deposits and the unlockable ids it grants.
 */
using System;
[System.Serializable]
public partial class AchievementRewards
{
    public AchievementDeposit[] deposits;
    public string[] unlockableIds;
}
