using System.Linq;
using UnityEngine;

/// <summary>The machines that cost items: how many of their redeem (purchase) panels are open.</summary>
public static class CostItemMachine
{
    /// <summary>How many redeem panels are open now.</summary>
    public static int RedeemActivePanels() => Object.FindObjectsOfType<GachaPurchasePanel>().Count(panel => panel.isActiveAndEnabled);
}
