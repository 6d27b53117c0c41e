using UnityEngine;
using UnityEngine.UI;

public class HostFindHandler : MonoBehaviour
{
    public ModularUIButtonHandler findButton;
    public Button findButtonObj;

    public GameObject findButtonUnlockLevelText;

    /// <summary>The level finding a public game of the menu's mode needs (set from the quick play list).</summary>
    private int UnlockLevel;

    /// <summary>
    /// Finding a public game of the mode the menu keeps is open from the level the quick play list asks for that mode
    /// (none when the list doesn't hold it); below it the find button is off and the level needed shows.
    /// </summary>
    public void PublicFindLevelOption()
    {
        string mode = Handlers.MenuSceneHandlers.MenuSceneHandler.Instance.GetSelectedGamemode().ToString();
        QPGameMode listed = System.Array.Find(Managers.MainManager.I.QuickPlayData.QuickPlayGameModeList, qp => qp.Name == mode);
        UnlockLevel = listed != null ? listed.LevelRequired : 0;
        bool open = Handlers.CommonHandlers.GameState.PlayerLevel >= UnlockLevel;
        findButton.interactable = open;
        findButtonUnlockLevelText.SetActive(!open);
        if (findButtonUnlockLevelText.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text text)
            text.text = "Level " + UnlockLevel;
    }
}
