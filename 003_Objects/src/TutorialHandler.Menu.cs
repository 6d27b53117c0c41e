using System.Collections.Generic;
using System.Linq;
using Photon.Pun;

public partial class TutorialHandler
{
    private TutorialMenu.MenuData menuSettings = new TutorialMenu.MenuData();

    /// <summary>The filter settings in force.</summary>
    public TutorialMenu.MenuData GetTutorialMenuSettings() => menuSettings;

    /// <summary>Local (offline or out of a room) or online play, as a BoardHandler.GameMode value.</summary>
    public int GetCurrentGameMode() =>
        (int)(PhotonNetwork.OfflineMode || !PhotonNetwork.InRoom ? BoardHandler.GameMode.Local : BoardHandler.GameMode.Online);

    /// <summary>Keeps the filter's new selections and filters the role list with them.</summary>
    public void UpdateActiveMenuSettings(int[] roles, int[] difficulties, TutorialMenu.StageData[] stages)
    {
        menuSettings = new TutorialMenu.MenuData { enabledMonsters = roles, enabledDifficulties = difficulties, enabledStages = stages };
        ApplyFilters(new List<int>(roles), new List<int>(difficulties), stages.Select(stage => stage.mapID).ToList());
    }
}
