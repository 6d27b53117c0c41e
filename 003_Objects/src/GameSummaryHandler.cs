using UnityEngine;

/// <summary>
/// The summary of the last game, shown in the lobby.
/// </summary>
public class GameSummaryHandler : Singleton<GameSummaryHandler>
{
    [SerializeField]
    private GameObject summaryPanel;

    public static void OpenGameSummary()
    {
        if (HasInstance && instance.summaryPanel != null)
            instance.summaryPanel.SetActive(true);
    }
}
