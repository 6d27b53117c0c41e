using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The machine screen's own parts: its canvas group (navigated by the gamepad), the image whose
/// sprite the claw button copies, the size of the claw it drags, and its way back to the menus.
/// </summary>
public partial class ClawMachine_IO
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>The image whose sprite the claw button shows.</summary>
    public Image Image;

    private CanvasGroup mainCanvasGroup => canvasGroup != null ? canvasGroup : canvasGroup = GetComponent<CanvasGroup>();

    /// <summary>The size of the claw the player drags.</summary>
    private float Width => ((RectTransform)ClawParent.GetChild(0)).rect.width;

    private float Height => ((RectTransform)ClawParent.GetChild(0)).rect.height;

    /// <summary>Input goes back to the menus ("UI" map) when the helper allows it.</summary>
    void SwitchToMenu()
    {
        if (gamepadTaskHelper != null && !gamepadTaskHelper.switchToMenu)
        {
            return;
        }
        if (CraneMachineManager.Instance != null)
        {
            CraneMachineManager.Instance.isGamepadNavigating = false;
        }
        LoadSaveData.Instance.InputChecker.GetActionMap("UI").Enable();
        LoadSaveData.Instance.InputChecker.GetActionMap("Minigame").Disable();
        if (CanvasManager.Instance != null)
        {
            CanvasManager.Instance.canvasNav.ReEnableActiveCanvasNavigation(mainCanvasGroup);
        }
    }

    /// <summary>The machine stops its music, input goes back to the menus and the machine's panel closes.</summary>
    void QuitPanel()
    {
        if (isMusicPlaying)
        {
            sfx.StopCraneMachineLoop();
            isMusicPlaying = false;
        }
        SwitchToMenu();
        CraneMachineManager.CraneMachine machine = CraneMachineManager.Instance != null ? CraneMachineManager.Instance.currentMachine : null;
        if (machine != null && machine.panel != null && machine.panel.activeSelf)
        {
            machine.panel.SetActive(false);
        }
    }
}
