using System;
using System.Collections.Generic;
using Objects;

/// <summary>
/// The rewards the chest panel gives: the prizes put in its grid, the reward graph shown (-1 the
/// daily reward, -2 the streak's surprise) and the prize a player picks on the track.
/// </summary>
public partial class LootChestController
{
    /// <summary>Raised with the level of the prize picked on the track.</summary>
    public event Action<int> OnPrizeSelected;

    /// <summary>The reward graph shown.</summary>
    public int RewardGraph { get; private set; }

    /// <summary>Picks the prize of the level (the track's boxes call it).</summary>
    public void SelectPrize(int level) => OnPrizeSelected?.Invoke(level);

    /// <summary>Shows the reward graph; the grid's animator gets it as its RewardGraph value.</summary>
    public void HandleRewardGraph(int rewardGraph)
    {
        RewardGraph = rewardGraph;
        if (RewardGridAnimator != null)
            RewardGridAnimator.SetInteger("RewardGraph", rewardGraph);
    }

    /// <summary>
    /// Puts the prizes in the grid (none keeps the grid as it is), shows the reward graph, opens
    /// the panel and then tells the caller.
    /// </summary>
    public void GiveRewards(Dictionary<string, LootPrize> prizes, int rewardGraph, Action onGiven)
    {
        if (prizes != null && RewardGridContainer != null)
        {
            RewardGridContainer.ResetRewardValues();
            RewardGridContainer.SetNextRewardValues(prizes);
        }
        HandleRewardGraph(rewardGraph);
        OpenLootPanel();
        onGiven?.Invoke();
    }
}
