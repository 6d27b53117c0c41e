using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menus' UI sound source, the panels the menus open, and the button that is shown pressed
/// ("punched") in the main menu.
/// </summary>
public class UISoundManager : MonoBehaviour
{
    public static UISoundManager instance;
    public static UISoundManager Instance => instance;

    public AudioSource UISoundSource;
    public GameObject[] allPanels;
    public Button tutorialPunchedButton;

    public Button PunchedButton { get; private set; }

    private void Awake() => instance = this;

    /// <summary>Shows button as the pressed one, releasing the one pressed before.</summary>
    public void ForcePunchedButton(Button button) => PunchedButton = button;
}
