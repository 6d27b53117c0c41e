using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The panel as its tabs and reward cards reach it: the pass whose rewards the tabs check, a tab
/// switched on, and each reward's step (what it gives, whether it is claimed or needs the premium).
/// </summary>
public partial class BattlePassPanelHandler
{
    public partial struct RewardStep
    {
        /// <summary>The unlockable the step gives; null for a currency.</summary>
        public string lootId;

        public bool isClaimed;

        /// <summary>Whether the step is premium (the pass must be bought).</summary>
        public bool requiresUpsell;

        /// <summary>The prize type number (in craftingtonic.prizemachine.PRIZE_TYPES_VALUES).</summary>
        public int rewardType;

        public string giftType;

        public string cardId;

        public RewardStep(KeyValuePair<string, FlightPassReward> reward, FlightPass pass, int step) : this()
        {
            FlightPassReward passReward = reward.Value;
            lootId = string.IsNullOrEmpty(passReward?.unlockableId) ? null : passReward.unlockableId;
            isClaimed = pass?.claimedRewardKeys != null && pass.claimedRewardKeys.Contains(reward.Key);
            requiresUpsell = passReward != null && passReward.isPremium;
            cardId = lootId ?? string.Empty;
            giftType = lootId != null ? craftingtonic.prizemachine.CARD_GIFT_TYPE : craftingtonic.prizemachine.REWARD_BOX_GIFT_TYPE;
            string kind = lootId == null ? "currency"
                : cardId.IndexOf("jack", StringComparison.OrdinalIgnoreCase) >= 0 ? "jack"
                : cardId.IndexOf("waldo", StringComparison.OrdinalIgnoreCase) >= 0 ? "waldo"
                : "card";
            rewardType = Array.IndexOf(craftingtonic.prizemachine.PRIZE_TYPES_VALUES, kind);
        }
    }

    /// <summary>The pass of the selected tab; the HUD's pass when no tab is selected.</summary>
    public FlightPass GetBlockPass()
    {
        if (this.flightPassTabs != null && this.selectedPass != null && this.flightPassTabs.TryGetValue(this.selectedPass, out BattlePassTabHandler tab) && tab != null)
            return tab.FlightPass;
        return HUDManager.Instance.GetPlayerBattlePass();
    }

    /// <summary>A tab was switched on: the summary shows its pass.</summary>
    public void SwitchTabs()
    {
        BattlePassTabHandler tab = this.flightPassTabs?.Values.FirstOrDefault(t => t != null && t.GetIsOn());
        if (tab != null && tab.FlightPass != null)
            this.SelectSummary(true, tab.FlightPass.Id, tab.FlightPass.Status == FlightPassStatus.Archived);
    }

    /// <summary>The pass becomes the selected one (its tab is on).</summary>
    public void SetPass(FlightPass pass) => this.selectedPass = pass?.Id;
}
