/*
 * Wraps the backend reply to a machine play. Its body lists the prizes, the costs, the user's
 * stats for that machine and an achievement result.
 */
using System;
using Objects;
using Assets.Scripts.Objects;

namespace ClawMachine
{
    [Serializable]
    public class GachaPlayMachineResponse : BackendResponse
    {
        public GachaPlayWinnings body;
    }

    [Serializable]
    public partial class GachaPlayWinnings
    {
        public GachaPrize[] prizes;
        public GachaCost[] costs;
        public GachaMachineStats machineUserStats;
        public EndOfGameAchievementResult achievementResult;
    }
}
