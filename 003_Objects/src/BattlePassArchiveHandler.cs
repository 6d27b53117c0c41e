/*
 * Fills one row of a battle pass list from a FlightPass. It shows the pass title, a step counter
 * read from the shared Flight instance, and markers that depend on whether this is the current
 * pass.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class BattlePassArchiveHandler : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private TMP_Text passName;
    [SerializeField] private Image passIcon;
    [SerializeField] private Image passBanner;
    [SerializeField] private TMP_Text stepCounter;
    
    [SerializeField] private GameObject currentPath;
    
    [SerializeField] private Image border;
    [SerializeField] private Image highlight;

    [SerializeField] private Color defaultBorderColor;
    [SerializeField] private Color defaultGlowColor;
    
    [SerializeField] private GameObject checkmark;
    [SerializeField] private GameObject notification;

    [SerializeField] private Button selectButton;
    public Button SelectButton => selectButton;
    
    [SerializeField] private Material grayscaleMat;

    [Header("Gamepad")]
    [SerializeField] private Image gamepadHighlight;
    public Image GamepadHightlight => gamepadHighlight;
    
    /// <summary>
    /// The isCurrent flag drives the banner, the current-path object and the checkmark together.
    /// </summary>
    public void Initialize(BattlePassPanelHandler handler, FlightPass pass, bool isCurrent)
    {
        // Uses the banner title when the pass has no name, whether the name is null or empty.
        passName.text = string.IsNullOrEmpty(pass.PassName) ? pass.BannerTitle : pass.PassName;
        passBanner.enabled = isCurrent;
        
        // Shows progress as current step over total steps, so step 3 of a 10-step pass reads "3 /
        // 10".
        stepCounter.text = $"{Flight.Instance.FlightPassData.FlightPassCurrentStep[pass.PassId]} / {pass.StepsInFlightPass}";
        
        currentPath.SetActive(isCurrent);

        checkmark.SetActive(isCurrent);
        // The notification stays on while steps remain. At 3 < 10 it shows, and at step 10 it
        // hides.
        notification.SetActive(Flight.Instance.FlightPassData.FlightPassCurrentStep[pass.PassId] < pass.StepsInFlightPass);
    }
    
}
