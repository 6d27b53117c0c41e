using UnityEngine;

/// <summary>
/// Blocks the UI with its blocker (an object over the screen) while something loads.
/// </summary>
public class UiBlockerManager : Singleton<UiBlockerManager>
{
    public GameObject BlockerSet;

    public void BlockUi()
    {
        if (BlockerSet != null) BlockerSet.SetActive(true);
    }

    public void DisableUiBlock()
    {
        if (BlockerSet != null) BlockerSet.SetActive(false);
    }
}
