using System.Collections.Generic;

public partial class BattlePassPanelHandler
{
    /// <summary>The shop's passes changed: each becomes an ongoing pass and gets its tab.</summary>
    public void FlightPassWasBoomed(List<FlightPass> passes)
    {
        onGoingPasses ??= new Dictionary<string, FlightPass>();
        foreach (FlightPass pass in passes)
        {
            if (pass == null || string.IsNullOrEmpty(pass.id)) continue;
            onGoingPasses[pass.id] = pass;
            TryCreateBattlePassTab(pass);
        }
    }
}
