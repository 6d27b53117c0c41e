using UnityEngine.UI;

/// <summary>
/// The menu's game data: the map the player last selected.
/// </summary>
public partial class GameDataManager : Singleton<GameDataManager>
{
    private Selectable lastMapSelected;

    public void SetLastMapSelected(Selectable map) => lastMapSelected = map;

    public Selectable RetrieveLastMapSelected() => lastMapSelected;
}
